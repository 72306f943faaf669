/*
 * Runs one scan-output action chosen by a string id: open the scanned images, open a folder in the
 * shell, attach the images to an email, or upload them through a modal upload view. Execute
 * dispatches on the id. Each handler pulls its inputs from a string-keyed parameter dictionary
 * through TryGetMember, which casts each value and reports failure instead of throwing. Handlers
 * check the cancellation token before and between steps and return false once it is cancelled.
 * They show user-facing problems through ShowMessage on the supplied window, and they catch
 * exceptions, log them and return false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using BRIVANIA.Common;
using BRIVANIA.Interface;
using BRIVANIA.Interface.DynamicWrapper;
using BRIVANIA.Controller.Upload;
using BRIVANIA.View;
using System.Linq;

namespace BRIVANIA
{
    public class ScanAction : IScanAction
    {
        /// <summary>
        /// The id is compared as a string in Execute, so it must equal a ScanActionID member name
        /// as nameof produces it; any other string makes Execute return false.
        /// </summary>
        public ScanAction(string actionID)
        {
            ScanActionId = actionID;
        }
        #region IScanAction implementation

        public string ScanActionId { get; private set; }

        /// <summary>
        /// Returns false at once for a cancelled token; otherwise the chosen handler's result is
        /// returned unchanged.
        /// </summary>
        public bool Execute(IDictionary<string, object> param, CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return false;
            switch (ScanActionId)
            {
                case nameof(ScanActionID.ScanToImage):
                    return ScanToImage(param, token);
                case nameof(ScanActionID.ScanToExplorer):
                    return ScanToExplorer(param, token);
                case nameof(ScanActionID.ScanToEmail):
                    return ScanToEmail(param, token);
                case nameof(ScanActionID.ScanToRenvelin):
                    return ScanToRenvelin(param, token);
                default:
                    return false;
            }
        }

        #endregion

        #region Member functions

        // Try to get value of key from dictionary. If not found, return false.
        private bool TryGetMember<T>(string key, IDictionary<string, object> dictionary, out T value)
        {
            LogCtrl.WritelogInfo("SBM Plugin: Call TryGetMember : " + key);
            var b = false;
            // sportcode marks the last step reached and is logged on exit. A value of 5 means the
            // value was missing or null, or that the cast below threw; 6 means the value was found
            // and cast.
            int sportcode = 1;
            value = default(T);
            try
            {
                sportcode = 2;
                var objVal = default(object);
                sportcode = 3;
                // An empty or null key returns here, before the sportcode log at the end runs.
                if (string.IsNullOrEmpty(key))
                    return false;
                sportcode = 4;
                // A missing key leaves objVal null, so the caller gets false and default(T).
                dictionary.TryGetValue(key, out objVal);
                sportcode = 5;
                LogCtrl.WritelogInfo("SBM Plugin: Call TryGetMember data: " + (objVal == null ? "null data" : objVal.ToString()));
                if (objVal != null)
                {
                    // This is a plain cast, so the stored value must already be of type T. For
                    // example, a boxed int read as bool throws InvalidCastException; the catch
                    // below logs it and the method returns false. A string[] read as IList<string>
                    // succeeds because arrays implement that interface.
                    value = (T)objVal;
                    sportcode = 6;
                    b = true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);

            }
            LogCtrl.WritelogInfo("SBM Plugin: Call TryGetMember sportcode: " + sportcode.ToString());
            return b;
        }

        private bool ScanToRenvelin(IDictionary<string, object> dictionary, CancellationToken token)
        {
            // Starts true, so the final result is whatever the upload view reports, unless a step
            // below sets false.
            bool m_result = true;
            try
            {
                LogCtrl.WritelogInfo("SBM Plugin: Call ScanToRenvelin");
                if (!token.IsCancellationRequested)
                {
                    LogCtrl.WritelogInfo("SBM Plugin: Get window");
                    Window window;
                    // Window, image paths, base file name, base format and base color type are
                    // required. A missing or wrongly typed one ends the action with false before
                    // any UI appears.
                    if (!this.TryGetMember<Window>(Constants.Window, dictionary, out window))
                        return false;

                    LogCtrl.WritelogInfo("SBM Plugin: Get imagePathList");
                    IList<string> imagePathList;
                    if (!this.TryGetMember<IList<string>>(Constants.ImagePathList, dictionary, out imagePathList))
                        return false;

                    LogCtrl.WritelogInfo("SBM Plugin: Get baseFilename");
                    string baseFileName;
                    if (!this.TryGetMember<string>(Constants.BaseFileName, dictionary, out baseFileName))
                        return false;

                    LogCtrl.WritelogInfo("SBM Plugin: Get baseFileFormat");
                    string baseFileFormat;
                    if (!this.TryGetMember<string>(Constants.BaseFileFormat, dictionary, out baseFileFormat))
                        return false;

                    LogCtrl.WritelogInfo("SBM Plugin: Get baseColorType");
                    string baseColorType;
                    if (!this.TryGetMember<string>(Constants.BaseColorType, dictionary, out baseColorType))
                        return false;

                    LogCtrl.WritelogInfo("SBM Plugin: Get fileFormat");
                    // FileFormat and SaveLocations are read with the indexer rather than
                    // TryGetMember. A missing key therefore throws KeyNotFoundException, which the
                    // outer catch turns into false.
                    IFileFormat fileFormat = new FileFormatDynamicWrapper(dictionary[Constants.FileFormat]);

                    LogCtrl.WritelogInfo("SBM Plugin: Get saveLocations");
                    // A value that is not IEnumerable becomes null here, and the foreach then
                    // throws, which also ends in false. A null item makes the
                    // SaveLocationDynamicWrapper constructor throw ArgumentNullException.
                    var saveLocationsEnumerable = dictionary[Constants.SaveLocations] as System.Collections.IEnumerable;
                    var list = new List<SaveLocationDynamicWrapper>();
                    foreach (object item in saveLocationsEnumerable)
                    {
                        list.Add(new SaveLocationDynamicWrapper(item));
                    }
                    // List<T> is invariant, so the wrapper list is copied into a list of the
                    // interface type.
                    var saveLocations = new List<ISaveLocation>(list);

                    LogCtrl.WritelogInfo("SBM Plugin: Get filePassword");
                    string filePassword;
                    // The remaining values are optional and fall back to defaults when they are
                    // missing or of the wrong type: empty password, no page bundling, automatic
                    // OCR language, blank pages kept, and image enhancement on.
                    if (!this.TryGetMember<string>(Constants.FilePassword, dictionary, out filePassword))
                        filePassword = string.Empty;

                    LogCtrl.WritelogInfo("SBM Plugin: Get bundlePage");
                    bool bundlePage;
                    if (!this.TryGetMember<bool>(Constants.BundlePage, dictionary, out bundlePage))
                        bundlePage = false;

                    LogCtrl.WritelogInfo("SBM Plugin: Get ocrLanguage");
                    string sslanguage;
                    if (!this.TryGetMember<string>(Constants.OcrLanguage, dictionary, out sslanguage))
                        sslanguage = Constants.OCR_LANGUAGE_AUTO;

                    LogCtrl.WritelogInfo("SBM Plugin: Get ocrRemoveBlankPage");
                    bool ocrRemoveBlankPage;
                    if (!this.TryGetMember<bool>(Constants.OcrRemoveBlankPage, dictionary, out ocrRemoveBlankPage))
                        ocrRemoveBlankPage = false;

                    LogCtrl.WritelogInfo("SBM Plugin: Get ocrImageEnhancement");
                    //Feature-Image enhancement
                    bool ocrImageEnhancement;
                    if (!this.TryGetMember<bool>(Constants.OcrImageEnhancement, dictionary, out ocrImageEnhancement))
                        ocrImageEnhancement = true;

                    // This is the last cancellation check before the modal view is shown.
                    if (token.IsCancellationRequested)
                        return false;

                    LogCtrl.WritelogInfo("SBM Plugin: Call UploadData");
                    try
                    {
                        // The same token is passed on as RequestToken, together with all the
                        // collected inputs.
                        UploadData uploadData = new UploadData()
                        {
                            WindowOwner = window,
                            ImageUpload = imagePathList,
                            BaseFileName = baseFileName,
                            BaseFileFormat = baseFileFormat,
                            BaseColorType = baseColorType,
                            FileFormat = fileFormat,
                            SaveLocations = saveLocations,
                            Password = filePassword,
                            BundlePage = bundlePage,
                            OCRLanguage = sslanguage,
                            OCRRemoveBlankPage = ocrRemoveBlankPage,
                            OCRImageEnhancement = ocrImageEnhancement,
                            RequestToken = token
                        };
                        LogCtrl.WritelogInfo("SBM Plugin: Call Upload");
                        Upload upload = new Upload(uploadData);
                        // The upload view replaces the window's content, and ShowDialog blocks
                        // until the window closes; only then is m_Result read. ShowDialog throws
                        // InvalidOperationException on a window that is already visible, which the
                        // catch below turns into false.
                        window.Content = upload;
                        window.ShowDialog();
                        m_result = upload.m_Result;
                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogInfo("SBM Plugin: Call Upload Fails");
                        m_result = false;
                        LogCtrl.WritelogError(ex);
                    }
                    // A cancellation during the dialog overrides whatever the view reported.
                    if (token.IsCancellationRequested)
                        return false;
                }
                else
                {
                    m_result = false;
                }
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                m_result = false;
            }
            return m_result;
        }

        /// <summary>
        /// Scan to email
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private bool ScanToEmail(IDictionary<string, object> dictionary, CancellationToken token)
        {
            try
            {
                LogCtrl.WritelogInfo(@"SBMData/ScanToEmail/Start");
                if (token.IsCancellationRequested)
                    return false;

                Window window;
                // Only the window and the image path list are required; without either, nothing is
                // attached and the action returns false.
                if (!this.TryGetMember<Window>(Constants.Window, dictionary, out window))
                    return false;

                IList<string> imagePathList;
                if (!this.TryGetMember<IList<string>>(Constants.ImagePathList, dictionary, out imagePathList))
                    return false;

                // Maps each attachment's path on disk to the name it is attached under.
                var dataSendMail = new Dictionary<string, string>();
                // Folder tempFile
                string folderSendMailTemp = Utility.GetAllUserPath(Utility.GetFolderTemp(Constants.FOLDER_TEMP_EMAIL));

                if (token.IsCancellationRequested)
                    return false;

                // A file that is missing, unreadable or fails below is skipped with a message or a
                // log entry rather than ending the action, so the mail can still go out with the
                // remaining files.
                foreach (string file in imagePathList)
                {
                    if (token.IsCancellationRequested)
                        return false;
                    try
                    {
                        if (!File.Exists(file) || !Utility.CheckAccessControlType(file, FileSystemRights.Read))
                        {
                            LogCtrl.WritelogInfo(@"SBMData/ScanToEmail/File Not exist: " + file);
                            ShowMessage(window, ScanActionErr.FileNotExist, file);
                            continue;
                        }

                        string filename = Path.GetFileName(file);

                        // Removing the file name leaves the directory part with its trailing
                        // separator; for example, C:\Scan\img.jpg gives C:\Scan\.
                        string pathFile = file.Replace(filename, "");

                        var fileNameAfterFormart = Utility.ConvertStringToASCII(filename);

                        // rename file name because file name contain multibyte
                        string fileNameTemp = string.Empty;

                        bool isNeedFormatValueName = false;

                        // When the converted name differs from the original, the attachment gets a
                        // generated name: Constants.VALUE_EMAIL, then the current time in
                        // FORMART_NAME_EMAIL format, then the original extension.
                        if (!fileNameAfterFormart.Equals(filename))
                        {
                            fileNameTemp = Constants.VALUE_EMAIL + System.DateTime.Now.ToString(Constants.FORMART_NAME_EMAIL) + Path.GetExtension(file);
                            isNeedFormatValueName = true;
                        }

                        // A directory that changes under conversion also forces a copy. In that
                        // case the converted file name is kept, because fileNameTemp is still
                        // empty when the copy is prepared.
                        if (!Utility.ConvertStringToASCII(pathFile).Equals(pathFile))
                        {
                            isNeedFormatValueName = true;
                        }

                        if (isNeedFormatValueName)
                        {
                            Utility.CreateFolderTemp(folderSendMailTemp);
                            var copyFileUtils = new CopyFileUtils();
                            uint errorCode = 0;
                            if (string.IsNullOrEmpty(fileNameTemp))
                            {
                                fileNameTemp = fileNameAfterFormart;
                            }
                            // isNeedFormatValueName now holds whether the copy succeeded. On
                            // failure, the original file is attached under its converted name
                            // instead of the copy.
                            isNeedFormatValueName = copyFileUtils.Copy(file, folderSendMailTemp + fileNameTemp, true, false, out errorCode);
                        }

                        if (isNeedFormatValueName)
                        {
                            // Dictionary.Add throws ArgumentException for a path that is already
                            // present, for example the same file listed twice. The inner catch
                            // logs it and that entry is skipped.
                            dataSendMail.Add(folderSendMailTemp + fileNameTemp, fileNameTemp);
                        }
                        else
                        {
                            dataSendMail.Add(file, fileNameAfterFormart);
                        }
                    }
                    catch (System.Exception err)
                    {
                        LogCtrl.WritelogError(err);
                    }

                }

                if (token.IsCancellationRequested)
                    return false;

                // send email
                if (dataSendMail.Count > 0)
                {
                    LogCtrl.WritelogInfo(@"SBMData/ScanToEmail/dataSendMail: " + dataSendMail.Count);
                    EmailUtils emailUtils = new EmailUtils();
                    emailUtils.AddAttachment(dataSendMail);
                    // Exactly 1 shows no message, 11 shows the EmailExceed message, and any other
                    // value above 1 or below 1 shows the EmailNotSetup message. None of these
                    // change the action's return value.
                    int errorSendMail = emailUtils.SendMail(string.Empty, string.Empty);
                    LogCtrl.WritelogInfo(@"SBMData/ScanToEmail/errorSendMail: " + errorSendMail);
                    if (errorSendMail > 1)
                    {
                        if (errorSendMail == 11)
                        {
                            ShowMessage(window, ScanActionErr.EmailExceed);
                        }
                        else
                        {
                            ShowMessage(window, ScanActionErr.EmailNotSetup);
                        }
                    }
                    else if (errorSendMail < 1)
                    {
                        ShowMessage(window, ScanActionErr.EmailNotSetup);
                    }
                }

                // The temporary copies are removed after sending. The result is true unless the
                // token was cancelled, even when a mail error was shown or nothing was attached.
                Utility.DeleteFolder(folderSendMailTemp);
                return !token.IsCancellationRequested;

            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        private bool ScanToExplorer(IDictionary<string, object> dictionary, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return false;

                Window window;
                if (!this.TryGetMember<Window>(Constants.Window, dictionary, out window))
                    return false;

                string folder;
                if (!this.TryGetMember<string>(Constants.Folder, dictionary, out folder))
                    return false;
                if (token.IsCancellationRequested)
                    return false;
                // A missing folder, or one the user cannot read, shows the folder-access message
                // and returns false before the shell is started.
                if (!System.IO.Directory.Exists(folder))
                {
                    ShowMessage(window, ScanActionErr.DirectoryNotExist, folder);
                    return false;
                }

                DirectoryInfo folderinfo = new DirectoryInfo(folder);

                if (!Utility.CheckAccessControlType(folderinfo, FileSystemRights.Read))
                {
                    ShowMessage(window, ScanActionErr.DirectoryAccessErr, folder);
                    return false;
                }

                // Starts the program named by Constants.PARAM_START_EXPLORER with the folder as
                // its argument. A failure to start throws; the catch below logs it and returns
                // false.
                Process.Start(Constants.PARAM_START_EXPLORER, folder);
                return !token.IsCancellationRequested;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Both directory errors share one message with the folder path inserted. Both file errors
        /// insert only the file name, so C:\Scan\img.jpg shows img.jpg. The email errors use fixed
        /// texts, and any other value shows nothing.
        /// </summary>
        private void ShowMessage(Window window, ScanActionErr error, string param = "")
        {
            LogCtrl.WritelogInfo(@"ScanAction/ShowMessage/error: " + error);
            LogCtrl.WritelogInfo(@"ScanAction/ShowMessage/param: " + param);
            switch (error)
            {
                case ScanActionErr.DirectoryAccessErr:
                case ScanActionErr.DirectoryNotExist:
                    string msg = string.Format(LocalizeHelper.Content(MessageID.MSG_ERROR_ACCESS_FOLDER), param);
                    MessageUtils.ShowMessageWithContent(window, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_FOLDER_ACCESS, msg);
                    break;
                case ScanActionErr.EmailNotSetup:
                    MessageUtils.ShowMessage(window, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_EMAIL_ERROR, MessageID.MSG_CONTENT_EMAIL_ERROR, false);
                    break;
                case ScanActionErr.EmailExceed:
                    MessageUtils.ShowMessage(window, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_EMAIL_EXCEED_ERROR, MessageID.MSG_CONTENT_EMAIL_EXCEED_ERROR, false);
                    break;
                case ScanActionErr.FileAccessErr:
                case ScanActionErr.FileNotExist:
                    var fileName = new FileInfo(param).Name;
                    string content = string.Format(LocalizeHelper.Content(MessageID.IDS_FILE_NOT_FOUND), fileName);
                    MessageUtils.ShowMessageWithContent(window, MessageUtils.MessageType.OK, MessageID.MSG_TITLE_ERROR_FILE_ACCESS, content);
                    break;
                default:
                    break;
            }
        }

        private bool ScanToImage(IDictionary<string, object> dictionary, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return false;

                Window window;
                if (!this.TryGetMember<Window>(Constants.Window, dictionary, out window))
                    return false;

                IList<string> imagePathList;
                if (!this.TryGetMember<IList<string>>(Constants.ImagePathList, dictionary, out imagePathList))
                    return false;

                // Unlike the email action, the first missing or unreadable file stops the whole
                // loop with a message and false; files already opened stay open.
                foreach (var filePath in imagePathList)
                {
                    if (token.IsCancellationRequested)
                        return false;

                    if (!File.Exists(filePath))
                    {
                        ShowMessage(window, ScanActionErr.FileNotExist, filePath);
                        return false;
                    }

                    if (!Utility.CheckAccessControlType(filePath, FileSystemRights.Read))
                    {
                        ShowMessage(window, ScanActionErr.FileAccessErr, filePath);
                        return false;
                    }

                    try
                    {
                        // Opens the file by its path. A launch failure for one file is only
                        // logged, and the loop goes on to the next file.
                        Process.Start(filePath);
                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogError(ex);
                    }
                }
                return !token.IsCancellationRequested;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Selects which message ShowMessage displays; the enum is internal to this assembly.
    /// </summary>
    internal enum ScanActionErr
    {
        DirectoryNotExist,
        FileNotExist,
        FileAccessErr,
        DirectoryAccessErr,
        EmailNotSetup,
        EmailExceed
    }

    /// <summary>
    /// The member names, taken with nameof, are the action id strings that GetActions hands out and
    /// Execute compares, so renaming a member changes the ids callers see.
    /// </summary>
    public enum ScanActionID
    {
        ScanToImage,
        ScanToExplorer,
        ScanToEmail,
        ScanToRenvelin
    }
}
