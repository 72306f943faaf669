/*
 * Runs one download job on a worker thread while the page shows its progress title. For each
 * requested file it builds a local file name, asks DownloadCtrl to fetch it, and then acts on the
 * job type. DEFAULT opens each file as it arrives. DOWNLOAD opens the target folder at the end.
 * ATTACH_FILE collects the files and hands them to an email composer, then deletes them and the
 * temp email folder. All UI work from the worker goes through Dispatcher.BeginInvoke. When the
 * worker ends, in every case it reaches, it posts a return to the file browser page. The back
 * button sets a cancel flag that the worker reads between files and passes on to DownloadCtrl.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;

using TELRORIX;
using TELRORIX.Common;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using RENTAVEX.Controller.DocHubDownload;
using System.Windows.Interop;

namespace RENTAVEX.View
{
    /// <summary>
    /// ダウンロードするページ画面
    /// </summary>
    /// <since>2011/12/12</since>
    public partial class Download : Page
    {
        #region variables
        /// <summary>
        /// ダウンロードするためのスレッド
        /// </summary>
        /// <since>2011/12/12</since>
        private Thread m_threadDownload;

        /// <summary>
        /// スレッド生成時に呼び出す
        /// </summary>
        /// <since>2011/12/12</since>
        private ThreadStart m_threadStart;

        /// <summary>
        /// ダウンロードコントロールを使用する
        /// </summary>
        /// <since>2011/12/12</since>
        private DownloadCtrl m_downloadCtrl;

        /// <summary>
        /// ダウンロードデータ設定
        /// </summary>
        /// <since>2011/12/12</since>
        private BrowseFileDownloadData m_DownloadData;

        /// <summary>
        /// Written by btn_back on the UI thread and read by the worker between files.
        /// </summary>
        private bool IsRequestCancel = false;
        #endregion

        #region Init page

        /// <summary>
        /// ダウンロード画面のコンストラクタ
        /// Create a instance with a download data parameter
        /// </summary>
        /// <param name="downloadData">The Argument downloadData</param>
        /// <since>2011/12/12</since>
        public Download(BrowseFileDownloadData downloadData)
        {
            // Keeps the job data, and starts work only on Loaded, once the page is part of the
            // visual tree.
            InitializeComponent();
            m_DownloadData = downloadData;
            Loaded += EventOnLoad;
        }

        /// <summary>
        /// Initialize controls
        /// </summary>
        /// <since>2011/12/12</since>
        private void InitControl()
        {
            // Multi Language
            if (!Initialize())
            {
                // If the language texts fail to load, no DownloadCtrl or thread is created. The
                // page then stays until btn_back, which handles that case.
                LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);                
                return;
            }

            // Create DownloadCtrl object the type of download and path
            m_downloadCtrl = new DownloadCtrl(m_DownloadData.Type, m_DownloadData.Path);

            // Create new thread download all file is request
            m_threadStart = new ThreadStart(DownloadAllFile);
            // A Thread created this way is a foreground thread by default, so it keeps the process
            // running until DownloadAllFile returns.
            m_threadDownload = new Thread(m_threadStart);
            m_threadDownload.Name = "DownloadAllFile";
            m_threadDownload.Start();
        }
        #endregion

        #region multi language
        public bool Initialize()
        {
            return RENTAVEX.Common.Utility.MultiLanguage(this);
        }
        #endregion

        #region util functions

        /// <summary>
        /// Show message error with error title had get from server
        /// </summary>
        /// <param name="error">Error title DOWNLOADERROR.cs</param>
        /// <param name="name">File name can't download</param>
        /// <since>2011/12/12</since>
        private void ShowMessageError(DOWNLOADERROR error, string name)
        {
            // Maps each error to a message box. Values with no case here, such as NO_ERROR, show
            // nothing.
            switch (error)
            {
                case DOWNLOADERROR.FULL_DISK_SPACE:
                    RENTAVEX.Common.MessageUtils.ShowMessage(this
                              , RENTAVEX.Common.MessageUtils.MessageType.OK
                              , MessageID.MSG_INSUFFICIENT_DISK_SPACE_TITLE
                              , MessageID.MSG_BROWSE_FILE_INSUFFICIENT_DISK_SPACE_CONTENT
                              , this.ActualWidth);
                    break;
                case DOWNLOADERROR.AUTHORIZED:
                    RENTAVEX.Common.MessageUtils.ShowMessage(this
                           , RENTAVEX.Common.MessageUtils.MessageType.OK
                           , MessageID.MSG_HEADER_NOT_HAVE_PERMISSION_SAVE
                           , MessageID.MSG_NOT_HAVE_PERMISSION_SAVE
                           , this.ActualWidth);
                    break;
                case DOWNLOADERROR.NETWORK_ERROR:
                    RENTAVEX.Common.MessageUtils.ShowMessage(this
                           , RENTAVEX.Common.MessageUtils.MessageType.OK
                           , MessageID.MSG_NETWORK_CONNECTION_ERROR_HEADER
                           , MessageID.MSG_CONTENT_UNABLE_TO_COMMUNICATE_CYMEREL
                           , this.ActualWidth);
                    break;
                case DOWNLOADERROR.DOWNLOAD_OTHER:
                case DOWNLOADERROR.DOWNLOAD_ERROR:
                    // DOWNLOAD_OTHER and DOWNLOAD_ERROR share one message, formatted with the
                    // server-side file name.
                    string fileFormatIsNotSupported = string.Format(LocalizeHelper.Content(MessageID.MSG_FILE_FORMAT_IS_NOT_SUPPORTED), name);
                    RENTAVEX.Common.MessageUtils.ShowMessageWithContent(
                           RENTAVEX.Common.MessageUtils.MessageType.OK
                           , string.Empty
                           , fileFormatIsNotSupported
                           , this.ActualWidth);
                    break;
                case DOWNLOADERROR.NO_SUCH_RESOURCE:
                    RENTAVEX.Common.MessageUtils.ShowMessage(this
                           , RENTAVEX.Common.MessageUtils.MessageType.OK
                           , MessageID.MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE
                           , MessageID.MSG_CONTENT_SERVICE_IS_CURRENTLY_UNAVAILABLE
                           , this.ActualWidth);
                    break;
                case DOWNLOADERROR.EMAIL_ERROR:
                    // This is the only case here that calls the ShowMessage overload without
                    // passing the page.
                    RENTAVEX.Common.MessageUtils.ShowMessage(
                          RENTAVEX.Common.MessageUtils.MessageType.OK
                          , MessageID.MSG_TITLE_EMAIL_ERROR
                          , MessageID.MSG_CONTENT_EMAIL_ERROR
                          , this.ActualWidth);
                    break;
            }
        }

        /// <summary>
        /// Make a single file name for the download folder from a server name
        /// </summary>
        /// <param name="name">File name from server</param>
        /// <returns>File name without folder parts</returns>
        private static string ToLocalFileName(string name)
        {
            // Replaces each character that is not allowed in a Windows file name with '_'. For
            // example, "a/b:c.txt" becomes "a_b_c.txt".
            char[] chars = name.ToCharArray();
            char[] invalid = System.IO.Path.GetInvalidFileNameChars();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }

            string result = new string(chars);
            // A name made only of dots and spaces, such as "..", gets a leading '_' and becomes
            // "_..". The result can then no longer name the current or parent folder.
            if (result.Trim('.', ' ').Length == 0)
            {
                result = "_" + result;
            }
            return result;
        }

        /// <summary>
        /// Download all file is request
        /// </summary>
        /// <since>2012/01/04</since>
        private void DownloadAllFile()
        {
            // These values are reassigned for every file. titleHeader is an out value from
            // StartDownload and is not read afterwards.
            string fileType = string.Empty;
            string fileNameDisplay = string.Empty;

            string titleHeader = string.Empty;

            try
            {
                // Checks only that some network interface is up. A server that cannot be reached
                // still shows up later as a download error.
                bool isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
                if (isNetworkAvailable)
                {
                    bool errorOccur = false;
                    // Maps the full local path of each attached file to the StartDownload-time
                    // value from ConvertStringToASCII. It is filled only for ATTACH_FILE.
                    Dictionary<string, string> dataSend = new Dictionary<string, string>();
                    foreach (Child child in m_DownloadData.Data)
                    {
                        // Cancel is checked only between files. A file already being fetched stops
                        // only if DownloadCtrl honours requestCancel.
                        if (IsRequestCancel)
                        {
                            break;
                        }
                        
                        // Set title of dialog download
                        this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                        {
                            // The title is set on the UI thread, because the worker thread cannot
                            // touch WPF controls directly.
                            if (m_DownloadData.Type == DOWNLOADTYPE.DEFAULT)
                            {
                                txtDownload.Content = LocalizeHelper.Content(LocalizeID.IDS_OPEN_FILE);
                            }
                            else if (m_DownloadData.Type == DOWNLOADTYPE.ATTACH_FILE)
                            {
                                txtDownload.Content = LocalizeHelper.Content(LocalizeID.IDS_DOWNLOAD_A_FILE_FOR_EMAILS);
                            }
                            else
                            {
                                txtDownload.Content = LocalizeHelper.Content(LocalizeID.IDS_DOWNLOAD_A_FILE) + ' ' + m_DownloadData.Path;
                            }
                        });

                        // Name file display in component download list
                        fileNameDisplay = child.name;

                        // Drops only the last extension: "report.v2.docx" becomes "report.v2".
                        if (fileNameDisplay.Contains("."))
                        {
                            fileNameDisplay = fileNameDisplay.Substring(0, fileNameDisplay.LastIndexOf("."));
                        }

                        // Open-file jobs always save with ".pdf", whatever extension the server
                        // reports.
                        if (m_DownloadData.Type == DOWNLOADTYPE.DEFAULT)
                        {
                            fileType = ".pdf";
                        }
                        else
                        {
                            // An extension of "**" means the suffix is taken from the name itself;
                            // for "a.txt" with display name "a", the rest after the base is ".txt".
                            fileType = child.extension.Equals("**") ? child.name.Substring(fileNameDisplay.Length) : child.extension;
                        }

                        // For example, display name "a" and type ".txt" give "a.txt", which is
                        // then made safe by ToLocalFileName.
                        fileNameDisplay = ToLocalFileName(fileNameDisplay + fileType);

                        // Create name avoid overlap file is save
                        Utility.CreateDownloadFileName(ref fileNameDisplay, m_DownloadData.Path);                        

                        // encoding holds the ASCII-converted name. When it differs from the real
                        // name, the file is taken to contain non-ASCII characters; both names go
                        // into dataSend for the composer.
                        string encoding = Utility.ConvertStringToASCII(fileNameDisplay);
                        Utility.m_EmailAttachFileName = fileNameDisplay;

                        if (m_DownloadData.Type == DOWNLOADTYPE.ATTACH_FILE && !encoding.Equals(fileNameDisplay))
                        {
                            fileNameDisplay = Utility.m_EmailAttachFileName;
                        }

                        LogCtrl.WritelogInfo("Call download File : " + m_DownloadData.Type);
                        LogCtrl.WritelogInfo("FileName : " + fileNameDisplay);

                        // Call download file from server
                        DOWNLOADERROR error = this.m_downloadCtrl.StartDownload(child, fileNameDisplay, out titleHeader);
                        
                        // Add dictionary save full path - name
                        if (error == DOWNLOADERROR.NO_ERROR && m_DownloadData.Type == DOWNLOADTYPE.ATTACH_FILE)
                        {
                            // Dictionary.Add throws on a repeated path. That exception would end
                            // the loop in the outer catch below.
                            dataSend.Add(m_DownloadData.Path + "\\" + fileNameDisplay, encoding);                            
                        }

                        // Open file when type download is open file
                        if (error == DOWNLOADERROR.NO_ERROR && m_DownloadData.Type == DOWNLOADTYPE.DEFAULT && !IsRequestCancel)
                        {
                            // Opens the file with its associated program right after it is saved,
                            // unless a cancel came in during the download.
                            Process.Start(m_DownloadData.Path + "\\" + fileNameDisplay);
                        }
                        else if (!IsRequestCancel && error != DOWNLOADERROR.NO_ERROR)
                        {
                            // Show meesage error when have error
                            errorOccur = true;
                            // An error is reported only when the user did not cancel. Setting
                            // errorOccur also stops the folder open and the email step after the
                            // loop.
                            this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                            {
                                this.ShowMessageError(error, child.name);
                            });
                        }
                    }

                    // Open forder save much file download
                    if (m_DownloadData.Type == DOWNLOADTYPE.DOWNLOAD && !IsRequestCancel && !errorOccur)
                    {
                        // The folder opens once, only after every file succeeded and nothing was
                        // cancelled.
                        Process.Start(m_DownloadData.Path);
                    }
                    else if (m_DownloadData.Type == DOWNLOADTYPE.ATTACH_FILE && !IsRequestCancel && !errorOccur)
                    {
                        // Call compose email with file down
                        this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                        {
                            try
                            {
                                LogCtrl.WritelogInfo("Call mail App");
                                
                                WindowInteropHelper mainMessageWindow = new WindowInteropHelper(SwitchPage.Current.mainWindow); 
                                // The main window's handle is passed to SendMail. IntPtr.Zero is
                                // used only if the helper object is missing.
                                IntPtr handleWin = mainMessageWindow == null ? IntPtr.Zero : mainMessageWindow.Handle;

                                EmailUtils sendMail = new EmailUtils();
                                sendMail.AddAttachment(dataSend);

                                // The result picks the message: 2 and 5 have their own texts,
                                // other values above 1 show the general email error, values below
                                // 0 show the email error box, and 0 or 1 show nothing.
                                int errorSendMail = sendMail.SendMail(string.Empty, string.Empty, handleWin);

                                LogCtrl.WritelogInfo("errorSendMail:" + errorSendMail);

                                // Show message error when call compose email {ERROR_MAIL}
                                if (errorSendMail > 1)
                                {
                                    string header = string.Empty;
                                    string content = string.Empty;

                                    switch (errorSendMail)
                                    {
                                        case 2:                                            
                                            header = MessageID.MSG_HEADER_EMAIL_CANNOT_ATTACK_FILE;
                                            // On Windows 8 the size message becomes a text that
                                            // also covers having no email program.
                                            if (VersionWindow.NameOS.Equals(OS_SYSTEM.Windows_8))
                                            {
                                                content = MessageID.MSG_CONTENT_EMAIL_TOO_LARGE_OR_NOEMAIL;
                                            }
                                            else
                                            {
                                                content = MessageID.MSG_CONTENT_EMAIL_BROWSEFILE_TOO_LARGE;
                                            }
                                            RENTAVEX.Common.MessageUtils.ShowMessage(this, RENTAVEX.Common.MessageUtils.MessageType.OK
                                                , header, content, this.ActualWidth);
                                            break;
                                        case 5:
                                            header = MessageID.MSG_TITLE_EMAIL_BROWSEFILE_TOO_LARGE;                                            
                                            content = MessageID.MSG_CONTENT_EMAIL_BROWSEFILE_TOO_LARGE;
                                            RENTAVEX.Common.MessageUtils.ShowMessage(this, RENTAVEX.Common.MessageUtils.MessageType.OK
                                                , header, content, this.ActualWidth);
                                            break;
                                        default:
                                            ShowMessageError(DOWNLOADERROR.EMAIL_ERROR, string.Empty);
                                            break;
                                    }
                                    LogCtrl.WritelogInfo(string.Format(LogMessage.DOWNLOAD_CALL_SEND_MAIL, errorSendMail));

                                }
                                else if (errorSendMail < 0)
                                {
                                    // Show meesage error when have error
                                    RENTAVEX.Common.MessageUtils.ShowMessage(this
                                      , RENTAVEX.Common.MessageUtils.MessageType.OK
                                      , MessageID.MSG_TITLE_EMAIL_ERROR
                                      , MessageID.MSG_CONTENT_EMAIL_ERROR
                                      , this.ActualWidth);
                                }

                                // Each downloaded attachment is deleted whatever SendMail
                                // returned, so the files are used only for the compose call.
                                foreach (KeyValuePair<string, string> entry in dataSend)
                                {
                                    // When call compose mail success or error is delete file temp
                                    LogCtrl.WritelogInfo("Call Delete email File : " + entry.Key);
                                    Utility.DeleteFile(entry.Key);
                                }

                                // After the single files are deleted, the whole temp email folder
                                // is removed as well.
                                string pathTemp = Utility.GetAllUserPath(Utility.GetFolderTemp(Constant.FOLDER_TEMP_EMAIL));

                                // Delete all file in folder temp
                                Utility.DeleteFolder(pathTemp);

                            }
                            catch (Exception ex)
                            {
                                LogCtrl.WritelogError("Call mail App error: " + ex.Message);
                            }
                        });                        
                    }
                }
                else
                {
                    // With no network at all, no file is attempted and only the network message is
                    // shown.
                    this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                    {
                        // Show meesage error when have error network
                        ShowMessageError(DOWNLOADERROR.NETWORK_ERROR, string.Empty);
                    });
                }
            }
            catch (Exception ex)
            {
                // Any exception from the loop is shown to the user as the no-permission-to-save
                // message. Its text goes only to the log.
                this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                {
                    // Show meesage error when have error occur
                    ShowMessageError(DOWNLOADERROR.AUTHORIZED, string.Empty);
                });

                LogCtrl.WritelogError(LogMessage.DOWNLOAD_ALL_FILE + ex.Message);
            }            

            // Post redirect page browse files
            this.Dispatcher.BeginInvoke((ThreadStart)delegate()
            {
                // This runs after the try and catch, so the worker returns the user to the file
                // browser on success, error, cancel or no network alike.
                SwitchPage.Current.ForwardBrosweFile();
            });
        }
        
        /// <summary>
        /// Call loaded page download
        /// </summary>
        /// <since>2011/12/12</since>
        private void EventOnLoad(object sender, RoutedEventArgs e)
        {
            // Starts the download thread and then titles the host with this page's header text.
            InitControl();
            SwitchPage.Current.Title = this.IDS_HUB_HEADER.Content.ToString();
        }
        #endregion

        /// <summary>
        /// Back to browse file page
        /// </summary>
        /// <since>2012/01/04</since>
        public void btn_back(object sender, RoutedEventArgs e)
        {
            // Greys out the back button so it cannot be clicked again while the cancel is in
            // progress.
            imagBack.IsEnabled = false;
            imagBack.Opacity = 0.5;
            this.IsRequestCancel = true;
            // m_downloadCtrl is created only in InitControl, so it may not exist before the page
            // loads or after the language setup failed.
            if (this.m_downloadCtrl != null)
            {
                // Passes the cancel on to the controller, so a file already being fetched can also
                // stop.
                this.m_downloadCtrl.requestCancel = this.IsRequestCancel;
            }
            else
            {
                // No download thread was started, so nothing else returns to the file browser.
                SwitchPage.Current.ForwardBrosweFile();
                // Returns at once here, because this branch has already moved the user back to the
                // file browser.
                return;
            }
            // The cancel thread only posts the "cancelling" title. The return to the file browser
            // comes when DownloadAllFile finishes.
            ThreadStart cancelThreadStart = new ThreadStart(CancelDownload);
            Thread threadSearch = new Thread(cancelThreadStart);
            threadSearch.Name = "CancelDownload";
            threadSearch.Start();            
        }

        #region method invoke

        /// <summary>
        /// Cancel download
        /// </summary>
        /// <since>2012/01/04</since>
        private void CancelDownload()
        {
            // Everything in this method runs on the UI thread through the dispatcher. The separate
            // thread only queues it.
            this.Dispatcher.BeginInvoke((ThreadStart)delegate()
            {
                // Set title of dialog download
                txtDownload.Content = LocalizeHelper.Content(LocalizeID.CANCEL_DOWNLOAD_FILE);
            });
        }

        #endregion
    }
}
