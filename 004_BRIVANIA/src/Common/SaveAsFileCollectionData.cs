/*
 * Builds the list of output formats a save-as choice can offer: either a fixed set of image
 * formats, or the document formats offered by the user's OCR process on the server. InitData is
 * the entry point and picks InitLocal or InitDataOCR by the type string. Both builders decide
 * whether a format allows a password and bundling by looking its format id up in two fixed arrays.
 * The CancellationToken is checked before, during and after the build, and a cancellation yields
 * an empty list rather than a partial one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIVANIA.Controller.DocHubManager;
using BRIVANIA.Entity;
using BRIVANIA.Interface;
using System.Threading;

namespace BRIVANIA.Common
{
    public class SaveAsFileCollectionData : PropertyChangeBase
    {
        #region (instance)
        private static SaveAsFileCollectionData m_instance;
        /// <summary>
        /// Created on first read, so the localized display names in the dictionaries below are read
        /// once, at that moment.
        /// </summary>
        public static SaveAsFileCollectionData Instance
        {
            get { return m_instance ?? (m_instance = new SaveAsFileCollectionData()); }
        } 
        #endregion
        /// <summary>
        /// Format ids that get CanSelectBundling; among the image formats only Pdf and Tiff match,
        /// so Bmp, Gif, Png and Jpg report false.
        /// </summary>
        private readonly string[] ListSupportIsSaveEach = new string[] { "Pdf", "Tiff" };
        /// <summary>
        /// Format ids that get CanSetPassword, matched by exact equality: the image id Pdf and the
        /// media type for searchable PDF.
        /// </summary>
        private readonly string[] ListSupportPassword = new string[] { "Pdf", "application/pdf;searchable" };
        /// <summary>
        /// Name of the server process whose outputs InitDataOCR turns into document formats.
        /// </summary>
        private readonly string ocrType = "OCR";
        /// <summary>
        /// Maps each localized display name to an image format id; the keys are translated text, so
        /// two equal translations would make this initializer throw ArgumentException when the
        /// instance is built.
        /// </summary>
        private readonly Dictionary<string, string> LocalSettings = new Dictionary<string, string>
                {
                    { LocalizeHelper.Content(LocalizeID.IDS_SCAN_PDF), "Pdf" },
                    { LocalizeHelper.Content(LocalizeID.IDS_SCAN_BMP), "Bmp" },
                    { LocalizeHelper.Content(LocalizeID.IDS_SCAN_TIFF), "Tiff" },
                    { LocalizeHelper.Content(LocalizeID.IDS_SCAN_GIF), "Gif" },
                    { LocalizeHelper.Content(LocalizeID.IDS_SCAN_PNG), "Png" },
                    { LocalizeHelper.Content(LocalizeID.IDS_SCAN_JPG), "Jpg" },
                };
        /// <summary>
        /// Media types accepted from the OCR process; a server output whose media type is not among
        /// these values is dropped, and the matching key becomes the name shown to the user.
        /// </summary>
        private readonly Dictionary<string, string> OCRSettings = new Dictionary<string, string> {
                { LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_FILETYPE_PDF_SEARCHABLE), "application/pdf;searchable"},
                { LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_FILETYPE_RTF), "application/rtf"},
                { LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_FILETYPE_DOCX), "application/vnd.openxmlformats-officedocument.wordprocessingml.document"},
                { LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_FILETYPE_DOC), "application/msword"},
                { LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_FILETYPE_XLSX), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"},
                { LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_FILETYPE_XLS), "application/vnd.ms-excel"},
                { LocalizeHelper.Content(LocalizeID.MSG_OCRSCAN_FILETYPE_PPTX), "application/vnd.openxmlformats-officedocument.presentationml.presentation"}
                    };
        public static bool IsInitOCR = false;
        public static bool IsLoadVcard = false;
        #region (logic)
        /// <summary>
        /// Returns an empty list for any type other than STR_IMAGE or STR_DOCUMENT, when the token
        /// is already cancelled, or when it is cancelled while the chosen builder runs.
        /// </summary>
        public IList<IFileFormat> InitData(string type, CancellationToken token)
        {
            IList<IFileFormat> result = new List<IFileFormat>();
            if (!token.IsCancellationRequested)
            {
                if (type.Equals(Constants.STR_IMAGE))
                {
                    result = InitLocal(token);
                }
                else if (type.Equals(Constants.STR_DOCUMENT))
                {
                    result = InitDataOCR(token);
                }
                // Checked again after the build, so a cancellation that came too late for the
                // builder's own checks still discards its result.
                if (token.IsCancellationRequested)
                {
                    result = new List<IFileFormat>();
                }
            }
            return result;
        }
        #endregion
        #region (method)


        /// <summary>
        /// Builds one format per LocalSettings entry; for example Pdf gets both CanSetPassword and
        /// CanSelectBundling, Tiff gets only CanSelectBundling, and Png gets neither.
        /// </summary>
        private IList<IFileFormat> InitLocal(CancellationToken token)
        {
            IList<IFileFormat> results = new List<IFileFormat>();
            try
            {
                foreach (KeyValuePair<string, string> it in LocalSettings)
                {
                    if (!token.IsCancellationRequested)
                    {
                        IFileFormat fileFormat = new FileFormat
                        {
                            DisplayName = it.Key,
                            FormatId = it.Value,
                            Type = Constants.STR_IMAGE,
                            CanSetPassword = ListSupportPassword.Contains(it.Value),
                            CanSelectBundling = ListSupportIsSaveEach.Contains(it.Value)
                        };
                        results.Add(fileFormat);
                    }
                    else
                    {
                        // A cancellation partway through drops the formats already built, so no
                        // partial list is returned.
                        results = new List<IFileFormat>();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // On an exception the formats added so far are still returned, unlike InitDataOCR,
                // which clears them.
                LogCtrl.WritelogError(e);
            }
            return results;
        }

        /// <summary>
        /// Asks the server for the signed-in user's available processes, takes the first one named
        /// OCR, and offers each output whose media type is listed in OCRSettings, once per media
        /// type. Returns an empty list when there is no user name, when the server call reports
        /// failure, on cancellation, or on an exception.
        /// </summary>
        private IList<IFileFormat> InitDataOCR(CancellationToken token)
        {
            IList<IFileFormat> results = new List<IFileFormat>();
            try
            {
                if (!string.IsNullOrEmpty(ClouldContext.Current.UserName))
                {
                    ClouldResult<UserAvailableProcesses> userProcessResult;
                    // The call reports success through its return value and hands over the
                    // response through the out parameter; on false, nothing is offered.
                    if (DocHubManagerCtrl.GetUserAvailableProcesses(out userProcessResult))
                    {
                        if (token.IsCancellationRequested)
                        {
                            return results;
                        }
                        var userProcess = userProcessResult.ReadObject();
                        var ocrProcesses = userProcess.availableProcesses.Where(o => o.process == ocrType);
                        if (token.IsCancellationRequested)
                        {
                            return results;
                        }
                        if (ocrProcesses != null)
                        {
                            // Only the first OCR process is used; outputs of any later one are
                            // ignored.
                            var availableProcess = ocrProcesses.FirstOrDefault();
                            if (availableProcess != null)
                                foreach (var type in availableProcess.output)
                                {
                                    if (token.IsCancellationRequested)
                                    {
                                        results = new List<IFileFormat>();
                                        return results;
                                    }
                                    LogCtrl.WritelogInfo("InitDataOCR/mediaType:" + type.mediaType);
                                    if (OCRSettings.ContainsValue(type.mediaType))
                                    {
                                        // Skips a media type that is already added when the server
                                        // lists it more than once; the test is a substring match
                                        // on FormatId.
                                        if (results.Where(o => o.FormatId.Contains(type.mediaType)).Count() == 0)
                                        {
                                            var displayName = type.displayName;
                                            // The localized key of the first setting whose value
                                            // contains the media type replaces the server's name;
                                            // for example, application/rtf is shown with the
                                            // MSG_OCRSCAN_FILETYPE_RTF text.
                                            foreach (var it in OCRSettings)
                                            {
                                                if (it.Value.Contains(type.mediaType))
                                                {
                                                    displayName = it.Key;
                                                    break;
                                                }
                                            }
                                            // Only the searchable PDF media type can carry a
                                            // password, and document formats never offer bundling.
                                            IFileFormat fileFormat = new FileFormat
                                            {
                                                DisplayName = displayName,
                                                FormatId = type.mediaType,
                                                Type = Constants.STR_DOCUMENT,
                                                CanSetPassword = ListSupportPassword.Contains(type.mediaType),
                                                CanSelectBundling = false
                                            };
                                            LogCtrl.WritelogInfo("InitDataOCR/displayName:" + displayName);
                                            results.Add(fileFormat);
                                        }
                                    }
                                }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Unlike InitLocal, an exception here discards any formats already built.
                results = new List<IFileFormat>();
                LogCtrl.WritelogError(e);
            }
            return results;
        } 
        #endregion
    }
}
