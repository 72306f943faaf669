/*
 * Code-behind for a WPF page that shows one tab per service page (BrowseFilePage) produced by
 * BrowseFileCtrl and sends toolbar, search, scan, view-mode, login and logout actions to the list
 * control (BrowseFileListItem) of the selected tab. The constructor chooses a starting folder and
 * hands it to the controller. On the first Loaded event, InitControl wires the handlers and asks
 * the controller to create the services. Each service reports back through
 * OnCreateCYMERELServerComplete, and the search box is enabled only once the number of callbacks
 * matches the service count. State shared with other pages sits in the singleton
 * DataBrowseFile.Instance, whose flags (InitDataComplete, IsSearch, IsClearTextSearch,
 * SearchComplate, IsLockControl) gate searching, reopening and login. Login runs off the UI thread
 * in two chained steps, the proxy check and then Login_Start, and every UI change made from a
 * worker thread goes through Dispatcher.BeginInvoke.
 */
using RENTAVEX.Controller.BrowseFile;
using RENTAVEX.Entity;
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using RENTAVEX.Controller.DocHubManager;
using System.Net.NetworkInformation;
using static RENTAVEX.Controller.MyAction.AdjustScanner;
using System.Diagnostics;
using MahApps.Metro.Controls;
using System.IO;
using System.Runtime.CompilerServices;

namespace RENTAVEX.View
{
    public partial class BrowseFile : Page, IDash7
    {
        #region Variable
        #region event

        /// <summary>
        /// Static event raised by bntLogout_Click after the cloud context is reset and the main
        /// page is shown. Because it is static, subscribers hear it from whichever instance of the
        /// page performed the logout.
        /// </summary>
        public delegate void LogOut();
        public static event LogOut EventLogOut;

        /// <summary>
        /// Static event raised with true just before the login dialog opens. It is raised with
        /// false when the dialog ends without a login attempt, or from the worker thread when
        /// CheckBypassProxy starts.
        /// </summary>
        public delegate void ShowOverlay(bool show);
        public static event ShowOverlay EventShowOrHideOverlay;

        /// <summary>
        /// Instance event raised at the end of CheckBypassProxy on the proxy worker thread. The
        /// constructor subscribes OnCheckProxyCompleted, so finishing the proxy check chains
        /// directly into starting the login thread.
        /// </summary>
        public delegate void EventCheckProxy(String user, String pass, bool keepLogin);
        public event EventCheckProxy EventCheckProxyCompleted;

        /// <summary>
        /// Raised with true from Login_Start on the login worker thread after a successful login.
        /// At that point ReCreateCYMERELServer has only been queued on the dispatcher and has not
        /// yet run.
        /// </summary>
        public delegate void EventLoadDocumentHub(Boolean status);
        public static event EventLoadDocumentHub LoginCompleted;

        /// <summary>
        /// Invoked on the UI thread by CheckBypassProxy right after the main page's proxy alert bar
        /// is collapsed.
        /// </summary>
        public delegate void ReloadHeightContent();
        public static event ReloadHeightContent EventReloadHeightContent;
        
        #endregion

        #region catch exception
        /// <summary>
        /// Filled by CreateListFullPathSBM from Utility.FullPath and Utility.FolderName. It is
        /// consumed and then cleared in OnCreateCYMERELServerComplete once the last service
        /// callback has arrived.
        /// </summary>
        private List<SBMInfo> lstSBM = new List<SBMInfo>();
        #endregion

        /// <summary>
        /// Makes EventOnLoad run Initialize and InitControl only on the first Loaded event. Later
        /// Loaded events, such as returning to this page, take the reload path instead.
        /// </summary>
        private Boolean IsInit = false;
        /// <summary>
        /// The login state as this page sees it. It gates the Upload button and
        /// DataMasterList.IsEnableStatus. EventOnLoad compares it with AppSettings.StatusLogin to
        /// detect a login that happened while the page was not shown.
        /// </summary>
        private Boolean m_IsLoginState = false;
        /// <summary>
        /// True from the moment the proxy-check thread starts until the finally block of
        /// Login_Start. While it is set, btn_back does nothing and CheckEnableClickLogin refuses a
        /// second login.
        /// </summary>
        bool IsWaitLogin = false;

        private RENTAVEX.Controller.BrowseFile.BrowseFileCtrl m_browseFileCtrl = null;
        /// <summary>
        /// Passed by ref into BrowseFileCtrl. Its SelectedPath is set to the chosen starting folder
        /// before the controller is created.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog m_Folder = new System.Windows.Forms.FolderBrowserDialog();

        /// <summary>
        /// Shared singletons that are read and written here as well as by other pages.
        /// </summary>
        private DataMasterList m_DataMaster = DataMasterList.CreateInstance();
        AppSettings m_AppSettings = AppSettings.CreateInstance();

        private MainInfo m_Infor = MainInfo.CreateInstance();

        /// <summary>
        /// Service ID passed to the constructor. When a service's creation callback succeeds and
        /// its ServerID equals this value, that tab is selected.
        /// </summary>
        private string m_SelectServiceID = string.Empty;

        #endregion

        #region Contructor
        /// <summary>
        /// Holds the most recently started login-related thread. It first refers to the proxy-check
        /// thread, and OnCheckProxyCompleted then overwrites it with the login thread.
        /// </summary>
        Thread m_threadMain;
        
        /// <summary>
        /// Set to true by OnPaste and back to false by the copying handler OnCut. While it is true,
        /// txtSearch_ContextMenuClosing leaves the clear button untouched, so the state chosen by
        /// OnPaste stays in place.
        /// </summary>
        bool isPaste;
        /// <summary>
        /// Contructer
        /// </summary>
        public BrowseFile(bool IsLogIn, String serviceID = "")
        {
            // Any exception during construction is logged and swallowed, so the page can be left
            // only partly set up; for example, the Loaded handler is not attached if the exception
            // happens before that step.
            try
            {
                InitializeComponent();
                // A logged-out page disables the user expander and shows the login caption. A
                // logged-in page shows the user name and the logout label.
                if (!IsLogIn)
                {
                    LogInExpander.IsEnabled = false;
                    txtUser_MenuConText.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGINCAPTION);
                }
                else
                {
                    LogInExpander.IsEnabled = true;
                    IDS_USERINFO_LOGOUT.Content = LocalizeHelper.Content(LocalizeID.IDS_USERINFO_LOGOUT);
                    txtUser_MenuConText.Text = ClouldContext.Current.UserName;
                }
                m_IsLoginState = IsLogIn;

                // Clears the static menu-context state so the new page does not start with menu
                // items or a server ID left over from an earlier page. btn_back clears the same
                // three values on exit.
                DisplayItemNameMenuContext.InstanceLocal = null;
                DisplayItemNameMenuContext.m_lstMenuContext.Clear();
                DisplayItemNameMenuContext.ServerNameID = string.Empty;

                String defaultFolder = String.Empty;

                //Gan IMAGE mac dinh
                IMG_LIST.Style = this.FindResource("LISTMODEBLUE") as Style;

                // Starting folder precedence: a non-empty Utility.PathOfSBM is used once and then
                // emptied, otherwise MyPictures combined with DEFAULT_FOLDER. An existing
                // DataBrowseFile CurrentLocalPath overrides both.
                if (string.IsNullOrEmpty(Utility.PathOfSBM))
                {
                    var pictureFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    defaultFolder = System.IO.Path.Combine(pictureFolder, Constant.DEFAULT_FOLDER);
                }
                else
                {
                    defaultFolder = Utility.PathOfSBM;
                    Utility.PathOfSBM = String.Empty;
                }

                if (System.IO.Directory.Exists(DataBrowseFile.Instance.CurrentLocalPath))
                {
                    defaultFolder = DataBrowseFile.Instance.CurrentLocalPath;
                }
                else
                {
                    // The folder is created only on the fallback path. An existing
                    // CurrentLocalPath needs nothing created.
                    if (!System.IO.Directory.Exists(defaultFolder))
                    {
                        System.IO.Directory.CreateDirectory(defaultFolder);
                    }
                }
                m_Folder.SelectedPath = defaultFolder;

                // DataBrowseFile.Reset runs only after CurrentLocalPath has been read above. The
                // data contexts set below read DataBrowseFile.Instance after the reset.
                DataBrowseFile.Reset();

                this.m_SelectServiceID = serviceID;
                // The controller receives the folder dialog by reference together with the
                // starting folder it should browse.
                this.m_browseFileCtrl = new RENTAVEX.Controller.BrowseFile.BrowseFileCtrl(ref m_Folder, defaultFolder);

                this.txtSearch.DataContext = DataBrowseFile.Instance;
                tabBrowseFile.DataContext = DataBrowseFile.Instance;
                this.PR_ProcessBarHeader.DataContext = DataBrowseFile.Instance;

                //Set icon search
                btnClear.IsEnabled = false;
                // The search box starts empty, so the clear button starts disabled with the grey
                // icon. Every handler below that edits the box switches between this grey icon and
                // the normal one.
                var clearIcon = new Uri("pack://application:,,,/Image/ico_clear_search_gray.png", UriKind.RelativeOrAbsolute);
                BitmapImage iconSearch = new BitmapImage(clearIcon);
                btnClear.Source = iconSearch;

                // Status and search stay disabled until OnCreateCYMERELServerComplete sees every
                // service report in.
                m_DataMaster.IsEnableStatus = false;
                txtSearch.IsEnabled = false;
                // Handler wiring and service creation are deferred to the first Loaded event in
                // EventOnLoad.
                this.Loaded += EventOnLoad;

                this.EventCheckProxyCompleted += OnCheckProxyCompleted;
            }
            catch (Exception exption)
            {
                // Exceptions are logged with the browse-file error prefix and are not rethrown.
                LogCtrl.WritelogError(LogMessage.BROWSE_FILE_ERROR_MESSAGE + exption.Message);
            }
        }

        #endregion
        #region multi language

        /// <summary>
        /// Applies localized text to this page through Utility.MultiLanguage and returns its
        /// result. EventOnLoad calls it once and ignores the value it returns.
        /// </summary>
        public bool Initialize()
        {
            bool initResult = true;
            initResult = Utility.MultiLanguage(this);
            return initResult;
        }

        #endregion

        #region Event
        /// <summary>
        /// Asks the current tab's list control to cancel a running copy. It does nothing when no
        /// content is shown or when the content is not a BrowseFileListItem. It is called before
        /// going back and before logging out.
        /// </summary>
        private void RequestCancelCopyFile()
        {
            if (this.tabBrowseFileItemContent != null && this.tabBrowseFileItemContent.Content != null)
            {
                BrowseFileListItem m_item = this.tabBrowseFileItemContent.Content as BrowseFileListItem;
                if (m_item != null)
                {
                    m_item.CancelCopy();
                }
            }
        }

        /// <summary>
        /// Locl control hm ca funtion browse file
        /// </summary>
        private void LockControlFunction(Boolean isEnable, Boolean isEnablePrintButton = false)
        {
            // Print follows its own flag. Email, Copy and Download follow isEnable, and Upload
            // also needs a login; for example, isEnable true while logged out enables Email, Copy
            // and Download but leaves Upload disabled. IsEnableStatus is reset to the login state
            // whatever isEnable is.
            try
            {
                this.btnPrint.IsEnabled = isEnablePrintButton;

                this.btnEmail.IsEnabled = isEnable;
                this.btnUpload.IsEnabled = isEnable & m_IsLoginState;
                this.btnCopy.IsEnabled = isEnable;
                this.btnDownload.IsEnabled = isEnable;

                m_DataMaster.IsEnableStatus = m_IsLoginState;


            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void LockControl(Boolean isEnable)
        {
            // Marshals onto the dispatcher, so callers on any thread can lock or unlock the menu,
            // search, content and command panels together.
            this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
            {
                try
                {
                    this.pnlMenu.IsEnabled = isEnable;
                    this.pnlSearch.IsEnabled = isEnable;
                    this.tabBrowseFileItemContent.IsEnabled = isEnable;
                    this.pnlButtonCommand.IsEnabled = isEnable;
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        private void DisplayControlFunction(BROWSEFILETYPE broseFileType)
        {
            // A container tab shows Upload and Copy and hides Download. Every other tab type shows
            // Download and hides Upload and Copy.
            try
            {
                if (BROWSEFILETYPE.CONTAINER == broseFileType)
                {
                    btnUpload.Visibility = Visibility.Visible;
                    btnCopy.Visibility = Visibility.Visible;
                    btnDownload.Visibility = Visibility.Collapsed;
                }
                else
                {
                    btnUpload.Visibility = Visibility.Collapsed;
                    btnCopy.Visibility = Visibility.Collapsed;
                    btnDownload.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Reports whether the page is idle enough for another action such as login. It returns
        /// true only when data init is complete, controls are not locked, no search is running or
        /// being cleared, and no list item still has IsInitData set.
        /// </summary>
        public bool CheckInitComplete()
        {
            bool success = false;
            var o = DataBrowseFile.Instance;
            // True when at least one list item is still initialising its data.
            bool isInitBrowseFileItem = o.ListDataBrowseFileItem.Where(i => i.IsInitData == true).Count() > 0 ? true : false;
            LogCtrl.WritelogDebug("BrowseFile/CheckInitComplete/isInitBrowseFileItem=" + isInitBrowseFileItem);
            LogCtrl.WritelogDebug("BrowseFile/CheckInitComplete/InitDataComplete=" + o.InitDataComplete);
            LogCtrl.WritelogDebug("BrowseFile/CheckInitComplete/IsLockControl=" + o.IsLockControl);
            LogCtrl.WritelogDebug("BrowseFile/CheckInitComplete/IsSearch=" + o.IsSearch);
            LogCtrl.WritelogDebug("BrowseFile/CheckInitComplete/IsClearTextSearch=" + o.IsClearTextSearch);

            if (o.InitDataComplete && !o.IsLockControl && !o.IsSearch && !o.IsClearTextSearch && !isInitBrowseFileItem)
            {
                success = true;
            }
            else
            {
                success = false;
            }

            LogCtrl.WritelogDebug("BrowseFile/CheckInitComplete/reopen form=" + success);

            return success;
        }

        /// <summary>
        /// Thumbnail widths depend on the page width, so they are recomputed on every resize.
        /// </summary>
        private void PageSizeChange(object sender, SizeChangedEventArgs e)
        {
            DataBrowseFile.Instance.ReoloadWidthInModeThumbnail();
        }

        #endregion

        #region Event
        /// <summary>
        /// Each handler is removed before it is added, so these subscriptions stay single even if
        /// this method runs again.
        /// </summary>
        private void InitControl()
        {
            try
            {
                this.m_browseFileCtrl.OnCreateCYMERELServerComplete -= this.OnCreateCYMERELServerComplete;
                this.btnRefresh.MouseLeftButtonDown -= this.EventMouseDownInRefreshData;
                this.IDS_BRS_SCANBUTTON.Click -= this.EventScan;
                this.btnPrint.Click -= this.EventFunction;
                this.btnDownload.Click -= this.EventFunction;
                this.btnUpload.Click -= this.EventFunction;
                this.btnCopy.Click -= this.EventFunction;
                this.btnEmail.Click -= this.EventFunction;

                this.txtSearch.KeyDown -= this.EventKeyDownInSearchData;

                // The completion handler is attached before CreateCYMERELServer is called, so no
                // service completion can be missed.
                this.m_browseFileCtrl.OnCreateCYMERELServerComplete += this.OnCreateCYMERELServerComplete;

                // Starts creating the services. Results arrive later, one call of
                // OnCreateCYMERELServerComplete per service.
                this.m_browseFileCtrl.CreateCYMERELServer();

                this.btnRefresh.MouseLeftButtonDown += this.EventMouseDownInRefreshData;
                this.IDS_BRS_SCANBUTTON.Click += this.EventScan;
                this.btnPrint.Click += this.EventFunction;
                this.btnDownload.Click += this.EventFunction;
                this.btnUpload.Click += this.EventFunction;
                this.btnCopy.Click += this.EventFunction;
                this.btnEmail.Click += this.EventFunction;

                this.txtSearch.KeyDown += this.EventKeyDownInSearchData;

                // Key, paste and copy hooks keep the clear button's enabled state and icon in step
                // with the search text.
                this.txtSearch.KeyUp += this.EventKeyUpInSearchData;

                System.Windows.DataObject.AddPastingHandler(this.txtSearch, OnPaste);
                System.Windows.DataObject.AddCopyingHandler(this.txtSearch, OnCut);

                this.txtSearch.ContextMenuClosing += txtSearch_ContextMenuClosing;

                // Subscriptions to shared singletons are removed first, because those objects
                // outlive this page and would otherwise call handlers more than once.
                BrowseFilePage.Instance.OnDisplayTextSearch -= this.OnDisplayTextSearch;
                BrowseFilePage.Instance.OnDisplayTextSearch += this.OnDisplayTextSearch;
                DataBrowseFile.Instance.SearchCommand -= this.SearchCommand;
                DataBrowseFile.Instance.SearchCommand += this.SearchCommand;
                DataBrowseFile.Instance.ClearSearch -= this.ClearSearch;
                DataBrowseFile.Instance.ClearSearch += this.ClearSearch;
                DataBrowseFile.Instance.EventDisplayButtonFunction -= this.EventDisplayButtonFunction;
                DataBrowseFile.Instance.EventDisplayButtonFunction += this.EventDisplayButtonFunction;
                DataBrowseFile.Instance.EventLockControl -= this.EventLockControl;
                DataBrowseFile.Instance.EventLockControl += this.EventLockControl;

                // Stores the localized "files found" text in a static used by BrowseFilePage.
                BrowseFilePage.FileFound = LocalizeHelper.Content(MessageID.IDS_BRS_LIST_FOUND);
                //set default select service data
                tabBrowseFile.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// After the search box's context menu closes, the clear button follows the current
        /// selection, unless a paste has happened since the last copy. A selected span enables the
        /// button, and no selection greys it out.
        /// </summary>
        private void txtSearch_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (this.isPaste)
                {
                    return;
                }
                else
                {
                    if (this.txtSearch.SelectionLength <= 0)
                    {
                        btnClear.IsEnabled = false;
                        var clearIcon = new Uri("pack://application:,,,/Image/ico_clear_search_gray.png", UriKind.RelativeOrAbsolute);
                        BitmapImage iconSearch = new BitmapImage(clearIcon);
                        btnClear.Source = iconSearch;
                    }
                    else
                    {
                        
                        btnClear.IsEnabled = true;
                        var clearIcon = new Uri("pack://application:,,,/Image/ico_clear_search.png", UriKind.RelativeOrAbsolute);
                        BitmapImage iconSearch = new BitmapImage(clearIcon);
                        btnClear.Source = iconSearch;
                    }                  
                }
             
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }


        /// <summary>
        /// Marks that a paste happened before checking the format, so even a non-text paste blocks
        /// the context-menu handler from changing the button. Only the trimmed pasted string
        /// decides the button state here.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                isPaste = true;
                bool isText = e.SourceDataObject.GetDataPresent(System.Windows.DataFormats.UnicodeText, true);


                if (!isText)
                {
                    return;
                }

                string text = e.SourceDataObject.GetData(System.Windows.DataFormats.UnicodeText) as string;
                if (string.IsNullOrEmpty(text.Trim()))
                {
                    btnClear.IsEnabled = false;
                    var clearIcon = new Uri("pack://application:,,,/Image/ico_clear_search_gray.png", UriKind.RelativeOrAbsolute);
                    BitmapImage iconSearch = new BitmapImage(clearIcon);
                    btnClear.Source = iconSearch;

                }
                else
                {
                    btnClear.IsEnabled = true;
                    var clearIcon = new Uri("pack://application:,,,/Image/ico_clear_search.png", UriKind.RelativeOrAbsolute);
                    BitmapImage iconSearch = new BitmapImage(clearIcon);
                    btnClear.Source = iconSearch;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Any copy from the search box clears the paste mark, so the context-menu handler takes
        /// charge of the clear button again.
        /// </summary>
        private void OnCut(object sender, DataObjectCopyingEventArgs e)
        {
            this.isPaste = false;
        }


        /// <summary>
        /// Raised by BrowseFilePage.Instance. It recomputes the total and, once the search has
        /// finished, updates the banners and the clear flags.
        /// </summary>
        private void OnDisplayTextSearch(object sender, EventArgs e)
        {
            try
            {
                DataBrowseFile o = DataBrowseFile.Instance;
                o.ReDisplayTotalSearchFile();
                if (o.SearchComplate)
                {
                    // The found banner appears only for a real search shown without a selected
                    // tab, which LoadData arranges by setting SelectedIndex to -1, and not while
                    // the search is being cleared. The localized format string receives TotalFile.
                    if (o.IsSearch && this.tabBrowseFile.SelectedIndex == -1 && !o.IsClearTextSearch)
                    {
                        this.STP_SEARCHING.Visibility = System.Windows.Visibility.Collapsed;
                        this.STP_FOUND.Visibility = System.Windows.Visibility.Visible;
                        this.IDS_BRS_FOUND.Content = string.Format(LocalizeHelper.Content(this.IDS_BRS_FOUND.Uid), o.TotalFile);
                    }
                    else
                    {
                        this.STP_SEARCHING.Visibility = System.Windows.Visibility.Collapsed;
                        this.STP_FOUND.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    // A pending clear ends search mode. The clear flag itself is reset after every
                    // finished search pass, whichever branch ran above.
                    if (o.IsClearTextSearch)
                    {
                        o.IsSearch = false;
                    }

                    o.IsClearTextSearch = false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Raised by DataBrowseFile from any thread. It greys out the clear button and empties the
        /// box on the UI thread.
        /// </summary>
        private void ClearSearch(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
            {
                btnClear.IsEnabled = false;
                var clearIcon = new Uri("pack://application:,,,/Image/ico_clear_search_gray.png", UriKind.RelativeOrAbsolute);
                BitmapImage iconSearch = new BitmapImage(clearIcon);
                btnClear.Source = iconSearch;
                this.txtSearch.Clear();
            }));
        }

        /// <summary>
        /// Marks that a search ran by command, so the next EventClearSearch restores the tab view.
        /// It then runs the same load as pressing Enter.
        /// </summary>
        private void SearchCommand(object sender, EventArgs e)
        {
            isClickSearch = true;
            DataBrowseFile.Instance.ShowMessage = true;
            this.LoadData();
        }

        /// <summary>
        /// Number of service-creation callbacks received since the last (re)creation.
        /// </summary>
        private int CheckInit = 0;
        /// <summary>
        /// Called once per service by the controller, possibly off the UI thread. The whole body is
        /// therefore queued on the dispatcher, which also keeps CheckInit updates on one thread.
        /// </summary>
        private void OnCreateCYMERELServerComplete(int browseFileError, BrowseFilePage data)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
                {

                    // Counts completion callbacks, one per service. Initialisation is treated as
                    // done only when the count equals the number of services. The counter is
                    // reset by ReCreateCYMERELServer before the services are rebuilt.
                    CheckInit++;
                     
                    
                    if (ClouldContext.Current.Services != null && ClouldContext.Current.Services.services != null )
                    {
                        if (CheckInit == ClouldContext.Current.Services.services.Count)
                        {
                            DataBrowseFile.Instance.InitDataComplete = true;
                            DataBrowseFile.Instance.ProcessBarHeader = Visibility.Collapsed;
                            txtSearch.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // When no service list exists, the first callback alone marks
                        // initialisation complete.
                        DataBrowseFile.Instance.InitDataComplete = true;
                        DataBrowseFile.Instance.ProcessBarHeader = Visibility.Collapsed;
                        txtSearch.IsEnabled = true;
                    }

                    // Each reported page is added as a tab whether or not its creation succeeded.
                    if (data != null)
                    {
                        DataBrowseFile.Instance.AddService(data);
                    }

                    // Only a successful callback refreshes the tabs and selects the tab matching
                    // m_SelectServiceID.
                    if (browseFileError == (int)BROWSEFILEERRORCODE.OK)
                    {
                        this.tabBrowseFile.Items.Refresh();

                        if (data.ServerID.Equals(m_SelectServiceID))
                        {
                            this.tabBrowseFile.SelectedItem = data;
                        }

                        //create server cua SBM
                        if (ClouldContext.Current.Services != null && ClouldContext.Current.Services.services != null) 
                        {
                            // SBM entries are opened once: on the last service callback, and only
                            // if Utility.FullPath held a path.
                            if (CheckInit == ClouldContext.Current.Services.services.Count
                                && CreateListFullPathSBM())
                            {
                                // The first pair is dropped and each remaining pair is opened. For
                                // example, FullPath a\b\c with FolderName x\y\z gives pairs (a,x),
                                // (b,y) and (c,z), and after the removal (b,y) and (c,z) are
                                // processed.
                                this.lstSBM.RemoveAt(0);
                                foreach (SBMInfo sbm in lstSBM)
                                {
                                    ShowBrowseFileModeSBM(sbm.Path, sbm.Location);
                                }
                            
                                // Clearing these values, StatusLoginSBM among them, keeps
                                // ShowBrowseFileModeSBM from acting again on a later rebuild.
                                Utility.FolderName = string.Empty;
                                Utility.PathCloud = string.Empty;
                                Utility.StatusLoginSBM = string.Empty;
                                Utility.BrowseFileId = string.Empty;
                                Utility.FullPath = string.Empty;
                                lstSBM.Clear();
                            }
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Splits both paths on backslashes and pairs segment i of FullPath with segment i of
        /// FolderName, for as many segments as FolderName has. It returns true when FullPath was
        /// non-empty, and false with nothing added otherwise.
        /// </summary>
        private bool CreateListFullPathSBM()
        {
            if (!String.IsNullOrEmpty(Utility.FullPath))
            {
                String[] pathCloud = Utility.FullPath.Split('\\');
                String[] location = Utility.FolderName.Split('\\');

                for (int i = 0; i < location.Length; i++)
                {
                    SBMInfo sbm = new SBMInfo();
                    sbm.Location = location[i];
                    sbm.Path = pathCloud[i];
                    this.lstSBM.Add(sbm);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Acts only when StatusLoginSBM equals "OK" and both PathCloud and FolderName are set. It
        /// stops image loading on the current list, then asks that list to fetch the given
        /// container for printing under the given name. It returns true whenever the conditions
        /// hold, even if no content is shown.
        /// </summary>
        private bool ShowBrowseFileModeSBM(String PathCloud, String name)
        {
            if (!String.IsNullOrEmpty(Utility.StatusLoginSBM) && Utility.StatusLoginSBM.Equals("OK")
            && !String.IsNullOrEmpty(Utility.PathCloud) && !String.IsNullOrEmpty(Utility.FolderName))
            {
                var o = tabBrowseFile.SelectedItem;
                if (this.tabBrowseFileItemContent.Content != null)
                {
                    BrowseFileListItem m_item = this.tabBrowseFileItemContent.Content as BrowseFileListItem;
                    if (m_item != null)
                    {
                        m_item.IsLoadImage = false;
                        //Cancel download image
                        m_item.SetRequestCancelThread();
                    }
                    // The Child describes the target as a container with id PathCloud in the
                    // service Utility.BrowseFileId.
                    Child _child = new Child();

                    _child.service = Utility.BrowseFileId;
                    _child.id = PathCloud;
                    _child.type = Constant.BROWSE_FILE_CONTAINER;

                    m_item.SwitchDownload(_child, DOWNLOADTYPE.PRINT, name);
                }
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Logs the configured CYMEREL_Link and hands it to Process.Start. Failures are only
        /// logged.
        /// </summary>
        private void EventOpenURL(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string URL = AppSettings.CreateInstance().CYMEREL_Link;
                LogCtrl.WritelogInfo(LogMessage.LOGIN_LINK_SUPPORT + URL);
                Process.Start(URL);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// The sender carries the DisplayButtonData. Any other sender is ignored.
        /// </summary>
        private void EventDisplayButtonFunction(object sender, EventArgs e)
        {
            try
            {
                DisplayButtonData o = sender as DisplayButtonData;
                if (o != null)
                {
                    LockControlFunction(o.IsEnable, o.IsEnablePrintButton);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// The sender is a boxed Boolean. Any other sender throws an InvalidCastException, which is
        /// logged here.
        /// </summary>
        private void EventLockControl(object sender, EventArgs e)
        {
            try
            {
                this.LockControl((Boolean)sender);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// BrowseFile Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventOnLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                // The first Loaded event localizes and wires the page. Later ones reload the
                // current list and check whether a login happened elsewhere.
                if (!IsInit)
                {
                    IsInit = true;
                    Initialize();
                    this.InitControl();
                }
                else
                {
                    // On returning to the page, images are reloaded only for a fully initialised,
                    // non-search view that has a selected tab.
                    if (DataBrowseFile.Instance.InitDataComplete
                        && !DataBrowseFile.Instance.IsSearch
                        && this.tabBrowseFile.SelectedIndex > -1
                        && this.tabBrowseFileItemContent.Content != null)
                    {
                        BrowseFileListItem m_item = this.tabBrowseFileItemContent.Content as BrowseFileListItem;
                        if (m_item != null)
                        {
                            m_item.ReloadDisplayImage();
                        }
                    }

                    // A login made while away (AppSettings true, page false) is adopted here, and
                    // the services are rebuilt for that session.
                    if (this.m_IsLoginState != this.m_AppSettings.StatusLogin && this.m_AppSettings.StatusLogin == true)
                    {
                        this.m_IsLoginState = this.m_AppSettings.StatusLogin;
                        this.ReCreateCYMERELServer();
                    }
                }

                // Sets the shell title from the localized header on every load.
                SwitchPage.Current.Title = IDS_HUB_HEADER.Content.ToString();

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Also called from EventClearSearch with null event arguments to show the selected tab
        /// again.
        /// </summary>
        public void EventSelectTabBrowseFile(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (tabBrowseFile.SelectedIndex > -1)
                {
                    BrowseFilePage m_browseFilePage = tabBrowseFile.SelectedItem as BrowseFilePage;
                    // The ALL tab leaves the previous ServerNameID for the menu context unchanged.
                    if (m_browseFilePage.BrowseFileType != BROWSEFILETYPE.ALL)
                    {
                        DisplayItemNameMenuContext.ServerNameID = m_browseFilePage.ServerID;
                    }

                    // The previous list stops loading images and loses its selection before the
                    // view is switched.
                    if (tabBrowseFileItemContent.Content != null)
                    {
                        BrowseFileListItem m_item = tabBrowseFileItemContent.Content as BrowseFileListItem;

                        if (m_item != null)
                        {
                            m_item.IsLoadImage = false;
                            m_item.SetRequestCancelThread();
                            m_item.listDataPreview.SelectedIndex = -1;
                        }
                    }

                    DataBrowseFileItem m_dataItem;
                    // The controller returns the list for the chosen tab. Only on success is the
                    // content replaced.
                    if (m_browseFileCtrl.ChangeDisplayCompleted(m_browseFilePage, out m_dataItem, false))
                    {
                        // The back entry is removed so the content frame's navigation journal does
                        // not keep the list pages it has replaced.
                        if (this.tabBrowseFileItemContent.CanGoBack)
                        {
                            this.tabBrowseFileItemContent.RemoveBackEntry();
                        }

                        this.tabBrowseFileItemContent.Content = m_dataItem.BrowseFileListItem;
                        DisplayControlFunction(m_dataItem.BrowseFileListItem.GetBrowseFileType());
                        // Buttons start locked until an item is chosen, and scanning needs a
                        // default scanner.
                        LockControlFunction(false, false);

                        btnScan.IsEnabled = (m_DataMaster.m_DefaultScanner != null);
                    }

                    // Selecting a tab leaves search display, so both banners are hidden.
                    this.STP_SEARCHING.Visibility = System.Windows.Visibility.Collapsed;
                    this.STP_FOUND.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void EventMouseDoubleClickTabBrowseFile(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same as selecting a tab, but passes true to the controller. The content must
                // already be present, and the function buttons are left as they are.
                if (tabBrowseFile.SelectedIndex > -1 && this.tabBrowseFileItemContent.Content != null)
                {
                    BrowseFilePage m_browseFilePage = tabBrowseFile.SelectedItem as BrowseFilePage;
                    DataBrowseFileItem m_dataItem;
                    if (m_browseFileCtrl.ChangeDisplayCompleted(m_browseFilePage, out m_dataItem, true))
                    {
                        if (this.tabBrowseFileItemContent.CanGoBack)
                        {
                            this.tabBrowseFileItemContent.RemoveBackEntry();
                        }

                        DisplayControlFunction(m_dataItem.BrowseFileListItem.GetBrowseFileType());
                        this.tabBrowseFileItemContent.Content = m_dataItem.BrowseFileListItem;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        public void EventScan(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a default scanner, a message box is shown instead of scanning.
                if (m_DataMaster.m_DefaultScanner != null)
                {
                    BrowseFileListItem m_item = this.tabBrowseFileItemContent.Content as BrowseFileListItem;
                    if (m_item != null)
                    {
                        m_item.EventScan(m_DataMaster.m_DefaultScanner);
                    }
                }
                else
                {
                    MessageUtils.ShowMessage(this, MessageUtils.MessageType.OK, MessageID.MSG_HEADER_CANT_FIND_SCANNER, MessageID.MSG_CANT_FIND_SCANNER, m_Infor.widthWin);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        public void EventFunction(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's CommandParameter is converted to an int and read as a MENUTYPE. Any
                // value other than download, upload, copy or email, including print, falls to the
                // print path.
                int type = Convert.ToInt32((sender as Button).CommandParameter);
                BrowseFileListItem m_item = this.tabBrowseFileItemContent.Content as BrowseFileListItem;
                if (m_item != null)
                {
                    switch ((MENUTYPE)type)
                    {
                        case MENUTYPE.DOWNLOAD:
                            m_item.EventDownload(DOWNLOADTYPE.DOWNLOAD);
                            break;
                        case MENUTYPE.UPLOAD:
                            m_item.EventUpload();
                            break;
                        case MENUTYPE.COPY:
                            m_item.EventCopy();
                            break;
                        case MENUTYPE.EMAIL:
                            m_item.EventDownload(DOWNLOADTYPE.EMAIL); break;
                        default:
                            m_item.EventDownload(DOWNLOADTYPE.PRINT);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Refresh data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventMouseDownInRefreshData(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With search text in search mode, the search is run again. When no tab content is
                // shown, the service filter is cleared and the searching banner appears.
                DataBrowseFile.Instance.ShowMessage = true;
                string searchtext = this.txtSearch.Text.Trim();

                if (!string.IsNullOrEmpty(searchtext)
                    && DataBrowseFile.Instance.IsSearch)
                {
                    if (this.tabBrowseFileItemContent.Content == null)
                    {
                        DataBrowseFile.Instance.DisplayService = string.Empty;
                        this.STP_SEARCHING.Visibility = System.Windows.Visibility.Visible;
                        this.STP_FOUND.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    this.m_browseFileCtrl.SearchPage(searchtext);
                }
                else
                {
                    // Otherwise, search mode with an empty box first restores the normal display,
                    // and then the current list, if any, is refreshed in place.
                    if(DataBrowseFile.Instance.IsSearch)
                    {
                        this.m_browseFileCtrl.DisplayTextSearch();
                    }
                    this.STP_SEARCHING.Visibility = System.Windows.Visibility.Collapsed;
                    this.STP_FOUND.Visibility = System.Windows.Visibility.Collapsed;

                    object o = this.tabBrowseFileItemContent.Content;
                    if (o != null)
                    {
                        this.m_browseFileCtrl.RefreshDataInPage((BrowseFileListItem)o);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void LoadData()
        {
            try
            {
                string searchtext = this.txtSearch.Text.Trim();

                // Deselects the tab and clears the content so that search or full-refresh results
                // are shown with no selected tab. OnDisplayTextSearch relies on SelectedIndex
                // being -1.
                this.tabBrowseFile.SelectedIndex = -1;

                if (this.tabBrowseFileItemContent.CanGoBack)
                {
                    this.tabBrowseFileItemContent.RemoveBackEntry();
                }

                this.tabBrowseFileItemContent.Content = null;
                DataBrowseFile.Instance.DisplayService = String.Empty;
                DataBrowseFile.Instance.InitImageComplete = true;
                DataBrowseFile.Instance.ProcessBarHeader = Visibility.Collapsed;

                // Non-empty text searches all pages. Empty text reloads every page instead.
                if (!string.IsNullOrEmpty(searchtext))
                {
                    this.STP_SEARCHING.Visibility = System.Windows.Visibility.Visible;
                    this.STP_FOUND.Visibility = System.Windows.Visibility.Collapsed;
                    this.m_browseFileCtrl.SearchPage(searchtext);
                }
                else
                {
                    this.STP_SEARCHING.Visibility = System.Windows.Visibility.Collapsed;
                    this.STP_FOUND.Visibility = System.Windows.Visibility.Collapsed;
                    this.m_browseFileCtrl.RefreshDataAllPage();
                }

                // SelectedIndex was set to -1 above, so scan ends disabled unless a callee
                // selected a tab again in the meantime.
                if (this.tabBrowseFile.SelectedIndex != -1)
                {
                    btnScan.IsEnabled = (m_DataMaster.m_DefaultScanner != null);
                }
                else
                {
                    this.btnScan.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void EventKeyDownInSearchData(object sender, KeyEventArgs e)
        {
            // Enter runs the search or refresh with messages enabled.
            if (e.Key == Key.Return)
            {
                DataBrowseFile.Instance.ShowMessage = true;
                this.LoadData();
            }
        }

        private void EventKeyUpInSearchData(object sender, KeyEventArgs e)
        {
            // Enter is skipped because the KeyDown handler already handled it. Other keys update
            // the clear button from the trimmed text.
            if (e.Key != Key.Return)
            {

                if (string.IsNullOrEmpty(txtSearch.Text.Trim()))
                {
                    btnClear.IsEnabled = false;
                    var clearIcon = new Uri("pack://application:,,,/Image/ico_clear_search_gray.png", UriKind.RelativeOrAbsolute);
                    BitmapImage iconSearch = new BitmapImage(clearIcon);
                    btnClear.Source = iconSearch;
                }
                else
                {
                    btnClear.IsEnabled = true;
                    var clearIcon = new Uri("pack://application:,,,/Image/ico_clear_search.png", UriKind.RelativeOrAbsolute);
                    BitmapImage iconSearch = new BitmapImage(clearIcon);
                    btnClear.Source = iconSearch;
                }

            }
        }

        /// <summary>
        /// Set by SearchCommand and reset by EventClearSearch once it has restored the tab view.
        /// </summary>
        bool isClickSearch;
		/// <summary>
		/// Thực hiện clear xóa text trong search
		/// </summary>
		private void EventClearSearch(object sender, MouseButtonEventArgs e)
        {
            // Without a command search, the DataBrowseFile display is restored. After a command
            // search with text present, the banners are hidden, the controller restores its
            // display and the current tab is selected again.
            if (!isClickSearch)
            {
                DataBrowseFile.Instance.DisplayTextSearch();
            }
            else if (!String.IsNullOrEmpty(txtSearch.Text))
            {
                STP_SEARCHING.Visibility = System.Windows.Visibility.Collapsed;
                this.STP_FOUND.Visibility = System.Windows.Visibility.Collapsed;
                this.m_browseFileCtrl.DisplayTextSearch();
                //select tab item again
                EventSelectTabBrowseFile(sender, null);
                isClickSearch = false;
            }
        }

        /// <summary>
        /// Browse file back
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btn_back(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ignored while a login is in progress.
                if (IsWaitLogin)
                {
                    return;
                }

                RequestCancelCopyFile();
                DataBrowseFile o = DataBrowseFile.Instance;
                // A finished search ends search mode. Content loading is cancelled only outside
                // search mode.
                if (o.SearchComplate)
                {
                    o.IsSearch = false;
                }

                if (!o.IsSearch)
                {
                    this.m_browseFileCtrl.CancelLoadContent();
                }

                DisplayItemNameMenuContext.InstanceLocal = null;
                DisplayItemNameMenuContext.m_lstMenuContext.Clear();
                DisplayItemNameMenuContext.ServerNameID = string.Empty;

                SwitchPage.Current.SwitchMain();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                // The page returns to the main view even after an error.
                SwitchPage.Current.SwitchMain();
            }
        }

        private void bntLogout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only after the user confirms does it cancel loading and copying, mark this page
                // logged out, reset the cloud context, switch to the main view and raise
                // EventLogOut.
                if (MessageUtils.ShowMessage(MessageUtils.MessageType.OKCancel, MessageID.IDS_HUB_HEADER, MessageID.MSG_CONFIRM_LOGOUT, this.ActualWidth, true) == MessageUtils.MessageResult.OK)
                {
                    this.m_browseFileCtrl.CancelLoadContent();
                    RequestCancelCopyFile();
                    m_IsLoginState = false;

                    ClouldContext.Reset();

                    //Chuyen ve man hinh Mainview
                    SwitchPage.Current.SwitchMain();

                    if (EventLogOut != null)
                    {
                        EventLogOut();
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void Image_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // Switches to thumbnail mode and swaps the highlighted icon styles. Clicking the
            // active mode does nothing.
            if (DataBrowseFile.Instance.Mode != BROWSEFILEEMODE.THUMBNAIL)
            {
                DataBrowseFile.Instance.Mode = BROWSEFILEEMODE.THUMBNAIL;
                this.IMG_GRID.Style = this.FindResource("ICONMODEBLUE") as Style;
                this.IMG_LIST.Style = this.FindResource("LISTMODE") as Style;
            }
        }

        private void IMG_LIST_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // Same as the thumbnail switch, for list (title) mode.
            if (DataBrowseFile.Instance.Mode != BROWSEFILEEMODE.TITLE)
            {
                DataBrowseFile.Instance.Mode = BROWSEFILEEMODE.TITLE;
                this.IMG_LIST.Style = this.FindResource("LISTMODEBLUE") as Style;
                this.IMG_GRID.Style = this.FindResource("ICONMODE") as Style;
            }
        }

        private void spl_user_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Login is offered only when CheckEnableClickLogin allows it.
            if (CheckEnableClickLogin())
            {
                if (EventShowOrHideOverlay != null)
                {
                    EventShowOrHideOverlay(true);
                }

                // A new dialog is made on each click, replacing the field.
                logIn = new DlgLogIn();
                var result = logIn.ShowDialog();

                if (result == true)
                {
                    // Invalid credentials or a missing network each show a message and fall
                    // through to hiding the overlay. If the window width is not yet known, it is
                    // set to 950 for the message.
                    if (!Utility.ValidateEmailAndPassword(logIn.m_Email, logIn.m_Password))
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, m_Infor.widthWin);
                    }
                    else if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        m_Infor.widthWin = m_Infor.widthWin == 0 ? 950 : m_Infor.widthWin;
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, null, LocalizeID.IDS_LOGIN_NETWORK_ERROR, m_Infor.widthWin);
                    }
                    else
                    {
                        // Blocks navigation and scanning while the login runs.
                        IsWaitLogin = true;
                        btnScan.IsEnabled = false;
                        var impl = new ThreadStart(delegate
                        {
                            CheckBypassProxy(logIn.m_Email, logIn.m_Password, logIn.m_KeepLogin);
                        });

                        this.m_threadMain = new Thread(impl);
                        this.m_threadMain.Name = "BrosweFile/ThreadCheckBypassProxy";
                        this.m_threadMain.SetApartmentState(ApartmentState.MTA);
                        this.m_threadMain.Start();
                        // Returns early because CheckBypassProxy hides the overlay itself on the
                        // worker thread.
                        return;
                    }
                }

                if (EventShowOrHideOverlay != null)
                {
                    EventShowOrHideOverlay(false);
                }
            }
        }

        /// <summary>
        /// Runs on the proxy-check thread and starts the login on another thread. If starting it
        /// fails, the wait flag and scan button are restored.
        /// </summary>
        private void OnCheckProxyCompleted(String user, String pass, bool keepLogin)
        {
            try
            {
                var impl = new ThreadStart(delegate
                {
                    Login_Start(user, pass, keepLogin);
                });

                this.m_threadMain = new Thread(impl);
                this.m_threadMain.Name = "DefaultScan/ThreadLogin";
                this.m_threadMain.Start();
            }
            catch (Exception ex)
            {
                this.IsWaitLogin = false;
                btnScan.IsEnabled = true;
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Saves an entry with the user name, an empty Password and the current time, and returns
        /// without changes for an empty name. An existing entry with the same name is removed
        /// first, so the new one is added at the end. The list is then written out.
        /// </summary>
        private void SaveAccount(string username, string password)
        {
            var account = new Account();
            account.UserName = username;
            account.Password = string.Empty;
            account.Date = DateTime.Now;

            if (string.IsNullOrEmpty(username))
            {
                return;
            }

            var accountCYMEREL = AccountCYMEREL.Instance;

            var AcountUser = accountCYMEREL.listAccount.FirstOrDefault(x => x.UserName.Equals(username));

            if (AcountUser == null)
            {
                accountCYMEREL.listAccount.Add(account);
            }
            else
            {
                accountCYMEREL.listAccount.Remove(AcountUser);
                accountCYMEREL.listAccount.Add(account);

            }

            AccountCYMEREL.Write();
        }

        private void Login_Start(String username, String password, bool keepLogin)
        {
            try
            {
                var appSettings = this.m_AppSettings;
                // Runs on a worker thread, so the UI is touched only through BeginInvoke.
                UserSettings userSettings = TELRORIX.Common.UserSettings.Instance;
                // The search box is disabled before the blocking login call. On failure it is
                // enabled again below; on success ReCreateCYMERELServer clears it and the server
                // callbacks enable it once every service has reported.
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
                {
                    this.txtSearch.IsEnabled = false;

                    var btnClearIcon = new Uri("pack://application:,,,/Image/ico_clear_search_gray.png", UriKind.RelativeOrAbsolute);
                    BitmapImage iconSearch = new BitmapImage(btnClearIcon);
                    this.btnClear.Source = iconSearch;
                }));

                // Blocks until the server answers with a LOGINSTATUSCODE value.
                int isLogin = DocHubManagerCtrl.LoginAsync(username, password, appSettings.CYMEREL_Link);

                //Login thanh cong
                if (isLogin == (int)LOGINSTATUSCODE.OK)
                {
                    // Stores the credentials in the user settings and sets RememberLogon to 1 or 0
                    // from keepLogin before saving.
                    userSettings.LogonUserName = username;
                    userSettings.LogonPassword = password;
                    userSettings.Islogged = 1;

                    //Save Account
                    //remember password
                    if (keepLogin)
                    {
                        userSettings.RememberLogon = Constant.SETTING_VALUE_1;
                        SaveEmailPasswordSuccess(userSettings, true);
                    }
                    else
                    {
                        userSettings.RememberLogon = Constant.SETTING_VALUE_0;
                        SaveEmailPasswordSuccess(userSettings, false);
                    }

                    SaveAccount(username, password);
                    // StatusLogin lets other pages detect the login. ListFileData is cleared for
                    // the new session.
                    appSettings.StatusLogin = true;
                    ListFileData.ListData.Clear();
                    m_IsLoginState = true;
                    m_DataMaster.IsEnableStatus = true;
                    this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
                    {
                        // Now that the user is logged in, Upload follows Copy's enabled state.
                        btnUpload.IsEnabled = btnCopy.IsEnabled;

                        var m_object = tabBrowseFile.SelectedItem;
                        if (this.tabBrowseFileItemContent.Content != null)
                        {
                            BrowseFileListItem m_item = this.tabBrowseFileItemContent.Content as BrowseFileListItem;
                            if (m_item != null)
                            {
                                // Re-applies menu locks for the selected item: a document passes
                                // true with its FileSupport and location, and anything else passes
                                // false and empty values.
                                if (m_item.listDataPreview.SelectedIndex > -1)
                                {
                                    Child m_child = m_item.listDataPreview.SelectedItem as Child;
                                    if (m_child != null)
                                    {
                                        if (m_child.type == Constant.BROWSE_FILE_DOCUMENT)
                                        {
                                            m_item.LockMenuItemListData(true, m_child.FileSupport, m_child.location, "");
                                        }
                                        else
                                        {
                                            m_item.LockMenuItemListData(false, false, "", "");
                                        }
                                    }
                                }
                            }
                        }
                    }));
                    // The services are rebuilt for the new session, and each service calls
                    // OnCreateCYMERELServerComplete when it is ready.
                    this.ReCreateCYMERELServer();

                    if (LoginCompleted != null)
                    {
                        LoginCompleted(true);
                    }
                }
                else
                {
                    // Out-of-space, connection and file error codes show the network error. Every
                    // other failure shows the credentials message, and the search box is enabled
                    // again.
                    m_DataMaster.IsEnableStatus = false;
                    this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
                    {
                        if (isLogin == (int)LOGINSTATUSCODE.OUT_OF_SPACE || isLogin == (int)LOGINSTATUSCODE.ERRORCONECT || isLogin == (int)LOGINSTATUSCODE.ERRORFILE)
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_NETWORK_ERROR, m_Infor.widthWin);
                        }
                        else
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, m_Infor.widthWin);
                        }
                        //enable txt search
                        txtSearch.IsEnabled = true;

                        if (!string.IsNullOrEmpty(txtSearch.Text.Trim()))
                        {
                            var btnClearIcon = new Uri("pack://application:,,,/Image/ico_clear_search.png", UriKind.RelativeOrAbsolute);
                            BitmapImage iconSearch = new BitmapImage(btnClearIcon);
                            this.btnClear.Source = iconSearch;
                        }
                    }));
                }
                


            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                // Runs on every path, so a failed or thrown login never leaves IsWaitLogin set.
                this.IsWaitLogin = false;
            }
        }

        /// <summary>
        /// Queued on the dispatcher because it is called from the login thread. It enables scan and
        /// the user expander, empties the search, shows the user name, resets CheckInit and creates
        /// the services again.
        /// </summary>
        private void ReCreateCYMERELServer()
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
            {
                try
                {
                    //enable btn scan
                    btnScan.IsEnabled = true;
                    this.txtSearch.Clear();
                    LogInExpander.IsEnabled = true;

                    IDS_USERINFO_LOGOUT.Content = LocalizeHelper.Content(LocalizeID.IDS_USERINFO_LOGOUT);
                    txtUser_MenuConText.Text = ClouldContext.Current.UserName;
                    CheckInit = 0;
                    this.m_browseFileCtrl.CreateCYMERELServer();
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        /// <summary>
        /// Save email and password when login successfil if user previous choose keep logi
        /// </summary>
        /// <param name="userSettings"></param>
        /// <param name="remember"></param>
        private void SaveEmailPasswordSuccess(UserSettings userSettings, bool remember)
        {
            // Delegates to UserSettings.RememberPassword with the CLICK_LOGIN source. Errors are
            // logged so that the login itself still completes.
            try
            {
                //register key remember pasword
                UserSettings.RememberPassword(userSettings.LogonUserName, userSettings.LogonPassword, remember, Constant.CLICK_LOGIN);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread. The overlay is hidden first, and the window width defaults to
        /// 950 for any dialog.
        /// </summary>
        private void CheckBypassProxy(String user, String pass, bool keepLogin)
        {
            if (EventShowOrHideOverlay != null)
            {
                EventShowOrHideOverlay(false);
            }
            m_Infor.widthWin = m_Infor.widthWin == 0 ? 950 : m_Infor.widthWin;

            var proxyFac = new ProxyFactory();
            TELRORIX.SERVERSTATUS serverStatus = proxyFac.CheckProxyFromServer(m_AppSettings.CYMEREL_Link);
            try
            {
                // Starts signalled so the worker never waits when the status is NONE. Otherwise it
                // is reset, the UI thread handles the status, and the worker blocks until Set is
                // called.
                var _eventWait = new ManualResetEvent(true);
                if (serverStatus != TELRORIX.SERVERSTATUS.NONE)
                {
                    _eventWait.Reset();

                    this.Dispatcher.BeginInvoke(new Action(delegate()
                    {
                        switch (serverStatus)
                        {
                            // On an authentication failure, the check is repeated on the UI thread
                            // with the window width. The updated serverStatus is what the finally
                            // block reads after WaitOne returns.
                            case TELRORIX.SERVERSTATUS.FAILAUTHENTICATION:
                                serverStatus = proxyFac.CheckProxyFromServer(m_AppSettings.CYMEREL_Link, m_Infor.widthWin);
                                break;
                        }


                        _eventWait.Set();
                    }));

                    _eventWait.WaitOne();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                // Unless authentication still failed, the proxy credentials are saved and the
                // alert bar is hidden on the UI thread.
                if (serverStatus != TELRORIX.SERVERSTATUS.FAILAUTHENTICATION)
                {
                    DocHubManagerCtrl.SaveProxyInfo(Proxy.Instance.UserName, Proxy.Instance.PassWord);
                  
                    this.Dispatcher.BeginInvoke(new ThreadStart(delegate()
                    {
                       
                        SwitchPage.Current.mainPage.Dp_AlertProxy.Visibility = Visibility.Collapsed;
                        EventReloadHeightContent();
                    }));
                }

                // Raised on every path, including an authentication failure, so the login step
                // always follows the proxy check.
                if (this.EventCheckProxyCompleted != null)
                {
                    this.EventCheckProxyCompleted(user, pass, keepLogin);
                }
            }
        }

        DlgLogIn logIn = new DlgLogIn();
        /// <summary>
        /// True only when AppSettings says the user is logged out, the page is idle per
        /// CheckInitComplete, and no login is running.
        /// </summary>
        private bool CheckEnableClickLogin()
        {
            if (!AppSettings.CreateInstance().StatusLogin && this.CheckInitComplete() && !IsWaitLogin)
            {
                return true;
            }

            return false;
        }

        private void Page_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click anywhere outside the user expander collapses it.
            Visual v = e.Source as Visual;
            if (!v.IsDescendantOf(this.LogInExpander))
                this.LogInExpander.IsExpanded = false;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls by a fraction of the visible height: Delta divided by 360 (a double, so the
            // division is not whole-number) times ActualHeight. For example, Delta 120 with
            // ActualHeight 600 moves the offset up by 200, and Delta -120 moves it down by 200.
            ScrollViewer scv = sender as ScrollViewer;

            double nextLocation;
            const double miousewhileRatio = 360;
            if (e.Delta < 0)//mouse theel down
            {
                nextLocation = scv.VerticalOffset - e.Delta / miousewhileRatio * scv.ActualHeight;
            }
            else//mouse whiel
            {
                nextLocation = scv.VerticalOffset - e.Delta / miousewhileRatio * scv.ActualHeight;
            }

            scv.ScrollToVerticalOffset(nextLocation);
        }
        #endregion
    }
}
