/*
 * Builds the save-as file types offered for a scan: six fixed image and PDF formats, a single
 * vCard entry, and OCR output formats taken from the user's cloud account. Creating an instance
 * refills the static lists from localized settings. The first ListData read in a cycle starts a
 * background thread that asks the server for the user's OCR outputs and appends the ones it
 * recognizes. Reset replaces the instance and opens a new cycle, and IsLoadVcard switches ListData
 * to the vCard list alone.
 */
namespace RENTAVEX.Controller.MyAction
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows;

    using RENTAVEX.Common;
    using RENTAVEX.Controller.DocHubManager;
    using RENTAVEX.Entity;

    using TELRORIX;
    using TELRORIX.Common;
    using TELRORIX.Entity;

    public class SaveAsFileCollectionData : PropertyChangeBase
    {
        #region Events

        public delegate void CompleteDelegate();

        /// <summary>
        /// Raised on the loader thread, and only when a load finds an OCR process and is not
        /// stopped by Reset. Reset makes a new instance, so handlers attached to the old one are
        /// not called by later loads.
        /// </summary>
        public event CompleteDelegate OnCreateOCRComplete = null;

        #endregion

        #region Fields

        /// <summary>
        /// Created on first use of Instance and replaced by Reset.
        /// </summary>
        private static SaveAsFileCollectionData m_instance = null;

        /// <summary>
        /// Keys are localized display names; values are the extensions stored as FileType.
        /// </summary>
        private readonly Dictionary<string, string> LocalSettings = new Dictionary<string, string>
                                                                        {
                                                                            {
                                                                                LocalizeHelper.Content(
                                                                                    LocalizeID.IDS_SCAN_PDF), ".pdf"
                                                                            },
                                                                            {
                                                                                LocalizeHelper.Content(
                                                                                    LocalizeID.IDS_SCAN_BMP), ".bmp"
                                                                            },
                                                                            {
                                                                                LocalizeHelper.Content(
                                                                                    LocalizeID.IDS_SCAN_TIFF), ".tiff"
                                                                            },
                                                                            {
                                                                                LocalizeHelper.Content(
                                                                                    LocalizeID.IDS_SCAN_GIF), ".gif"
                                                                            },
                                                                            {
                                                                                LocalizeHelper.Content(
                                                                                    LocalizeID.IDS_SCAN_PNG), ".png"
                                                                            },
                                                                            {
                                                                                LocalizeHelper.Content(
                                                                                    LocalizeID.IDS_SCAN_JPG), ".jpg"
                                                                            }
                                                                        };

        private readonly string[] ListSupportIsSaveEach = { "PDF", "TIFF" };

        /// <summary>
        /// Only server outputs whose media type is one of these values are added. The keys are not
        /// shown; an added entry takes the server's display name.
        /// </summary>
        private readonly Dictionary<string, string> OCRSettings = new Dictionary<string, string>
                                                                      {
                                                                          {
                                                                              LocalizeHelper.Content(LocalizeID
                                                                                                         .
                                                                                                         MSG_OCRSCAN_FILETYPE_PDF_SEARCHABLE),
                                                                              "application/pdf;searchable"
                                                                          },
                                                                          {
                                                                              LocalizeHelper.Content(
                                                                                  LocalizeID.MSG_OCRSCAN_FILETYPE_RTF),
                                                                              "application/rtf"
                                                                          },
                                                                          {
                                                                              LocalizeHelper.Content(
                                                                                  LocalizeID.MSG_OCRSCAN_FILETYPE_DOCX),
                                                                              "application/vnd.openxmlformats-officedocument.wordprocessingml.document"
                                                                          },
                                                                          {
                                                                              LocalizeHelper.Content(
                                                                                  LocalizeID.MSG_OCRSCAN_FILETYPE_DOC),
                                                                              "application/msword"
                                                                          },
                                                                          {
                                                                              LocalizeHelper.Content(
                                                                                  LocalizeID.MSG_OCRSCAN_FILETYPE_XLSX),
                                                                              "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"
                                                                          },
                                                                          {
                                                                              LocalizeHelper.Content(
                                                                                  LocalizeID.MSG_OCRSCAN_FILETYPE_XLS),
                                                                              "application/vnd.ms-excel"
                                                                          },
                                                                          {
                                                                              LocalizeHelper.Content(
                                                                                  LocalizeID.MSG_OCRSCAN_FILETYPE_PPTX),
                                                                              "application/vnd.openxmlformats-officedocument.presentationml.presentation"
                                                                          }
                                                                      };

        /// <summary>
        /// Both lists are static and shared by every instance. InitLocal refills them, listData in
        /// a new list, whenever an instance is created.
        /// </summary>
        private static List<SaveAsFileType> listData = new List<SaveAsFileType>();
        private static List<SaveAsFileType> listVcard = new List<SaveAsFileType>();
        /// <summary>
        /// Guards only the check and start of the OCR load in ListData.
        /// </summary>
        private static readonly object listDataLock = new object();
        /// <summary>
        /// Compared exactly with each process name returned by the server.
        /// </summary>
        private readonly string ocrType = "OCR";
        /// <summary>
        /// Set when the server lists the vCard media type among the OCR outputs; this class only
        /// ever sets it to true.
        /// </summary>
        public static bool IsVcardAvaiable = false;

        /// <summary>
        /// True once an OCR load was started in the current cycle. Reset clears it, and a running
        /// load checks it to stop early.
        /// </summary>
        public static bool IsInitOCR = false;

        /// <summary>
        /// While true, ListData returns the vCard list and starts no OCR load.
        /// </summary>
        public static bool IsLoadVcard = false;

        #endregion

        #region Constructors

        public SaveAsFileCollectionData()
        {
            // Each construction replaces the static lists, so a new instance drops OCR entries
            // added earlier.
            this.InitLocal();
        }

        #endregion

        #region Properties

        /// <summary>
        /// While IsLoadVcard is true, only the vCard list is returned. Otherwise, the first read
        /// after start or Reset starts the OCR load, which replaces the list as it adds to it;
        /// OnCreateOCRComplete signals the end, and GetListData then gives the whole list.
        /// </summary>
        public static List<SaveAsFileType> ListData
        {
            get
            {
                if (!IsLoadVcard)
                {
                    lock (listDataLock)
                    {
                        // The check and the set happen under the lock, so two readers at once
                        // start only one thread.
                        if (!IsInitOCR)
                        {
                            IsInitOCR = true;
                            // The thread works on Instance, creating it if needed, while ListData
                            // returns at once with whatever listData holds.
                            var ini = new ThreadStart(() => { Instance.InitDataOCR(); });
                            var th_start = new Thread(ini) { Name = "SaveAsFileTypeCollection_InitDataOCR" };
                            th_start.Start();
                        }
                    }

                    return listData;
                }
                else
                {
                    return listVcard;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns listData regardless of IsLoadVcard and without starting a load, so once the load
        /// has finished it includes the OCR entries.
        /// </summary>
        public static List<SaveAsFileType> GetListData()
        {
            return listData;
        }

        public static SaveAsFileCollectionData Instance
        {
            get
            {
                return m_instance ?? (m_instance = new SaveAsFileCollectionData());
            }
        }

        /// <summary>
        /// The new instance rebuilds both lists without OCR entries. Clearing IsInitOCR makes a
        /// running load stop at its next check and lets the next ListData read start a new one.
        /// </summary>
        public static void Reset()
        {
            m_instance = new SaveAsFileCollectionData();
            IsInitOCR = false;
        }



        private void InitLocal()
        {
            // A new list object, so code holding the old list keeps it unchanged.
            listData = new List<SaveAsFileType>();

            foreach (var item in this.LocalSettings)
            {
                SaveAsFileType type = new SaveAsFileType();
                type.DisplayName = item.Key;
                type.FileType = item.Value;
                type.IsOCR = false;
                // Compared with the localized display names, so this is true only where a name is
                // exactly "PDF" or "TIFF".
                type.IsSaveEachDocument = ListSupportIsSaveEach.Contains(item.Key);

                listData.Add(type);
            }

            // Cleared in place, so afterwards it holds exactly one entry, flagged as OCR.
            listVcard.Clear();
            var careType = new SaveAsFileType();
            careType.DisplayName = LocalizeHelper.Content(LocalizeID.IDS_DEFAULTSCAN_VCARD);
            careType.FileType = TELRORIX.Constant.VCARD_MEDIA_TYPE;
            careType.IsOCR = true;
            careType.VisibilityOCR = Visibility.Visible;
            careType.IsSaveEachDocument = false;
            listVcard.Add(careType);
        }
        public void InitDataOCR()
        {
            try
            {
                // Nothing is loaded when the cloud context has no user name, and
                // OnCreateOCRComplete is then not raised.
                if (!String.IsNullOrEmpty(ClouldContext.Current.UserName))
                {
                    ClouldResult<UserAvailableProcesses> obj;
                    // The server result arrives through the out parameter; a false return ends the
                    // load without a message.
                    var result = DocHubManagerCtrl.GetUserAvailableProcesses(out obj);
                    if (result)
                    {
                        // Reset may have run while the request was pending; a cleared IsInitOCR
                        // drops the result.
                        if (!IsInitOCR)
                        {
                            return;
                        }
                        UserAvailableProcesses data = obj.ReadObject();
                        var availableProcess =
                        data.availableProcesses.Where(o => o.process == ocrType);
                        if (availableProcess != null)
                        {
                            // Only the first process named OCR is used.
                            var scanAvailable = availableProcess.FirstOrDefault();
                            if (scanAvailable != null)
                            {
                                // IsInitOCR is checked before each output, so a Reset stops the
                                // loop between items.
                                foreach (var type in scanAvailable.output)
                                {
                                    if (!IsInitOCR)
                                    {
                                        return;
                                    }

                                    if (type.mediaType == TELRORIX.Constant.VCARD_MEDIA_TYPE)
                                    {
                                        IsVcardAvaiable = true;
                                    }

                                    // An output is added only if its media type is in OCRSettings
                                    // and no existing FileType contains it. Example: a first
                                    // "application/msword" output is added, and a second with the
                                    // same type is skipped.
                                    if (this.OCRSettings.ContainsValue(type.mediaType))
                                    {
                                        if (listData.Where(o => o.FileType.Contains(type.mediaType)).Count() == 0)
                                        {
                                            SaveAsFileType item = new SaveAsFileType();
                                            item.DisplayName = type.displayName;
                                            item.FileType = type.mediaType;
                                            item.IsOCR = true;
                                            item.VisibilityOCR = Visibility.Visible;
                                            item.IsSaveEachDocument = false;
                                            // Added to a copy that then replaces the list, so a
                                            // list that the screen holds is not changed under it.
                                            listData = new List<SaveAsFileType>(listData) { item };
                                        }
                                    }
                                }

                                // Raised after every output has been checked, even when none was
                                // added.
                                if (this.OnCreateOCRComplete != null)
                                {
                                    this.OnCreateOCRComplete();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and then thrown again to the caller.
                LogCtrl.WritelogError(ex);
                throw ex;
            }
        }
        #endregion
    }
}
