/*
 * Runs the main dashboard page: the constructor wires static events from the scan, browse, printer
 * and login views, then the printer and action panels are built on the dispatcher, and the login
 * frame switches between the Login page and the DocumentHub page as login state changes. When a
 * printer or scanner is first detected, m_IsPrinterOrScanner is set, and that starts auto-login
 * and unlocks the hub. While a proxy check is running this is put off, and CheckProxyUpdate does
 * it in its finally block. When the default printer load reports false, a DispatcherTimer starts;
 * each tick runs CheckShowAlertOnMain on a new thread, which collects printer, software and
 * firmware alerts and passes them to ShowAlert on the UI thread. Refresh sets the tick counter
 * back to -1 and drops the timer, so this cycle can start again.
 */
#region

using System;
using System.ComponentModel.Composition;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using RENTAVEX.Common;
using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using DLDPHIF;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Communicate;
using TELRORIX.Entity;
using TELRORIX.PrinterController;
using TELRORIX.UpdateFactory;
using TELRORIX.XmlHelper;
using IF;
using Constant = TELRORIX.Constant;
using UserSettings = TELRORIX.Common.UserSettings;
using Utility = RENTAVEX.Common.Utility;
using System.Linq;


using System.IO;
using System.Windows.Controls;
using System.Collections.Generic;

using System.Windows.Interop;
using System.Collections.Concurrent;
#endregion

namespace RENTAVEX.View
{
    public partial class MainPage : Page, IDash7
    {
        public delegate void ShowOrHideOverLayUI(bool showorhide);
        /// <summary>
        /// Static, so every subscriber hears every page's calls. It is raised with true before a
        /// modal dialog opens and with false after it closes, so a listener can show or hide an
        /// overlay.
        /// </summary>
        public static event ShowOrHideOverLayUI EventShowOrHideOverLayUI;
        private MyPrinter m_MyPrinter;
        private MyActions m_MyActions;
        private DocumentHub m_DocumentHub;
        private Login m_Login;
        [Import]
        private IPlugin Plugin { get; set; }
        /// <summary>
        /// Supplies the proxy and update URLs, the polling and update-check durations, and the
        /// login state. StatusLogin and StatusLogOut are written here on logout.
        /// </summary>
        readonly AppSettings m_appSettings = AppSettings.CreateInstance();
        readonly AutoUpdateFW m_autoUpdate = new AutoUpdateFW();
        PrinterSetting m_currentPrinterMainPage = new PrinterSetting();
        /// <summary>
        /// Starts at -1, so the first tick makes it 0. On tick 0 CheckShowAlertOnMain takes the
        /// already loaded default printer instead of querying status, and it updates the shared
        /// printer list only from tick 1 on. Refresh sets it back to -1.
        /// </summary>
        int m_countTick = -1;
        public string m_ipAddressCurrentPrinter = string.Empty;
        public PrinterView m_currentPrinterView = new PrinterView();
        public FirmWareUpdateUtil m_firmware = new FirmWareUpdateUtil();
        private readonly string m_strUpdateNow = LocalizeHelper.Content(LocalizeID.IDS_UPDATE_NOW);
        private readonly string m_strFirmwareUpdate = LocalizeHelper.Content(LocalizeID.IDS_TMP_254);
        private readonly string m_strSoftwareUpdate = LocalizeHelper.Content(LocalizeID.IDS_SOFTWARE_UPDATE_AVAILABLE);
        public ListAlertDescription m_lstAlertDescription = new ListAlertDescription();
        /// <summary>
        /// Becomes true once a printer or scanner is detected. While it is false, auto-login is not
        /// started and LockLoginPage leaves the login page unchanged. Refresh sets it to false, and
        /// InitializeLogin recomputes it from the printer and action panels.
        /// </summary>
        private bool m_IsPrinterOrScanner;
        private readonly MainInfo m_MainInfo = MainInfo.CreateInstance();
        /// <summary>
        /// Set by CheckBypassProxy and possibly replaced by CheckProxyFromServer. CheckProxyUpdate
        /// reads it to decide whether the proxy banner shows or the proxy credentials are saved.
        /// </summary>
        private TELRORIX.SERVERSTATUS m_ServerStatus;
        /// <summary>
        /// True while CheckProxyUpdate runs. The device-detection handlers check it and skip
        /// auto-login, because CheckProxyUpdate's finally block does that work once the check ends.
        /// </summary>
        private bool m_WaitCheckProxy = false;
        private PluginManager m_Plugin = PluginManager.Instance;
        /// <summary>
        /// Null until UpdateRecurring first runs. Refresh stops it and sets it back to null.
        /// </summary>
        private DispatcherTimer m_timer;
        public MahApps.Metro.Controls.MetroWindow metroWindow;

        /// <summary>
        /// Set on each tick from the software ini files. ShowAlert reads it to add the software
        /// update alert.
        /// </summary>
        public bool m_isCheckAppVer = false;
        /// <summary>
        /// True when the tick found at least one firmware alert. BlueAlert_MouseLeftButtonDown uses
        /// it to choose between the firmware update page and the settings dialog.
        /// </summary>
        public bool m_isCheckFWVer = false;

        /// <summary>
        /// Set by CheckUpdatePrinterStatus when the current printer is in Error or Pause. If a
        /// status query fails, it keeps its previous value.
        /// </summary>
        bool m_isErrPrStt = false;

        public MainPage()
        {
            try
            {
                InitializeComponent();
                // These events are static, so this page receives them from any instance of those
                // views, and each constructed MainPage adds its own handler.
                DefaultScan.EventLogOut += DefaultScan_EventLogOut;
                DefaultScan.LoginCompleted += new DefaultScan.EventLoadDocumentHub(DefaultScan_LoginCompleted);
                BrowseFile.EventLogOut += DefaultScan_EventLogOut;
                BrowseFile.LoginCompleted += new BrowseFile.EventLoadDocumentHub(BrowseFile_LoginCompleted);

                MyPrinter.BeginLoadPrinter += m_MyPrinter_LoadPrinter;
                MyPrinter.LoadPrinterComplete += MyPrinter_LoadPrinterComplete;
                MyPrinter.LoadDefaultPrinterComplete += MyPrinter_LoadDefaultPrinterComplete;
                Login.EventCheckLoginSuccess += Login_EventCheckLoginSuccess;
                Login.EventReloadHeightContent += CheckVisibleScrollbar;
                DefaultScan.EventReloadHeightContent += CheckVisibleScrollbar;
                BrowseFile.EventReloadHeightContent += CheckVisibleScrollbar;

                // Initialize returns the result of Utility.MultiLanguage. If it is false, the rest
                // of the setup is skipped, including the login page, the proxy check and the
                // Loaded handler.
                if (Initialize())
                {
                    m_lstAlertDescription.Clear();
                    Lst_MultiAlert.DataContext = m_lstAlertDescription;
                    btnRefresh.IsEnabled = false;
                    m_Login = new Login();
              
                    // m_MyActions and m_MyPrinter are still null at this point, so both hosts
                    // start empty. The real panels are created by the dispatcher action that
                    // LoadPrinterAndScanner posts.
                    Ac_Action.Content = m_MyActions;
                    Pr_Printer.Content = m_MyPrinter;
                    // Runs synchronously on the UI thread. It sets m_ServerStatus and may show the
                    // proxy error banner before the page is first displayed.
                    CheckBypassProxy();
                    // The thread only posts work to the dispatcher and then ends. The constructor
                    // holds the UI thread, so the panels are created only after it returns.
                    var threadLoadPrinter = new Thread(LoadPrinterAndScanner) { Name = "LoadPrinterAndScanner" };
                    threadLoadPrinter.Start();
                    m_Login.ButtonLoginClick += F_Login_ButtonLoginClick;
                    m_Login.ButtonSkipLoginClick += m_Login_ButtonSkipLoginClick;

                    m_Login.eventLoginStatus += new Login.EventStatusLogin(Login_eventLoginStatus);
                    // InitializeLogin also posts to the dispatcher, and its action may run before
                    // or after the panels exist. That is why it checks both panel fields for null
                    // before it recomputes the device flag.
                    InitializeLogin();
                    Loaded += MainPage_Loaded;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        private void BrowseFile_LoginCompleted(bool status)
        {
            // Login may finish on another thread, so the switch to the document hub is marshaled
            // to the UI thread. A false status leaves the frame unchanged.
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                if(status)
                    F_Login_ButtonLoginClick();
            }));
        }

        void Login_EventCheckLoginSuccess(int isSuccessLogin)
        {
            // A non-zero value counts as a failure. The incorrect-credentials message shows only
            // when Utility.isRequestLoginFromMain is set; spl_user_MouseLeftButtonDown sets that
            // flag before it asks the Login page to sign in.
            if (isSuccessLogin != 0)
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    if (Utility.isRequestLoginFromMain)
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, m_MainInfo.widthWin);
                    }
                }));
            }
            Utility.isRequestLoginFromMain = false;
        }

        private void LoadErrorText()
        {
            // Clears the old text before rebuilding it, so repeated calls do not add to earlier
            // runs, and shows the banner before filling it.
            tbl_AlertProxy.Inlines.Clear();
            Dp_AlertProxy.Visibility = System.Windows.Visibility.Visible;

            // The banner changes the height of the alert stack, so the panel heights are
            // recomputed.
            CheckVisibleScrollbar();

            try
            {
                var arrStr =
                    LocalizeHelper.Content(
                        Constant.MAINPAGE_CRITICAL_ERROR).Split('|');
                // Pieces at even indexes are plain and pieces at odd indexes are bold. For
                // example, "Proxy blocked|Click here| to retry" gives plain, bold, plain. Text
                // without '|' splits into one piece, and then no run is added.
                if (arrStr.Count() > 1)
                {
                    for (int i = 0; i < arrStr.Count(); i++)
                    {
                        if (i % 2 == 0)
                        {
                            var run = new Run();
                            run.Text = Convert.ToString(arrStr[i]);
                            tbl_AlertProxy.Inlines.Add(run);
                        }
                        else
                        {
                            var run = new Run();
                            run.FontWeight = FontWeights.Bold;
                            run.Text = Convert.ToString(arrStr[i]);
                            tbl_AlertProxy.Inlines.Add(run);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void runBold_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Hides the banner on the UI thread. The proxy check then runs on its own thread,
                // because CheckProxyUpdate blocks on a wait handle that only a dispatcher action
                // sets; run on the UI thread it would never return.
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                                                                {
                                                                    Dp_AlertProxy.Visibility =
                                                                        Visibility.Collapsed;
                                                                    CheckVisibleScrollbar();
                                                                }));

                var thr = new Thread(() => CheckProxyUpdate()) { Name = "Thread Check Proxy" };
                thr.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }



        void DefaultScan_LoginCompleted()
        {
            // Swaps the login frame to the document hub and reloads favorites on the UI thread,
            // because the scan view may raise this from a worker thread.
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                F_Login_ButtonLoginClick();
                if (m_MyActions != null)
                {
                    m_MyActions.ReLoadFavorite();
                }

            }));
        }

        private void CheckBypassProxy()
        {
            try
            {
                // With no network the check is skipped and m_ServerStatus keeps its previous
                // value.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return;
                }
                ProxyFactory proxyFac = new ProxyFactory();
                m_ServerStatus = proxyFac.CheckByPassedProxy(m_appSettings.UpdateFileInfo, m_appSettings.CYMEREL_Link);
                // Only the proxy-blocked status shows the banner here. The other non-normal
                // statuses are handled later by CheckProxyUpdate.
                if (m_ServerStatus == TELRORIX.SERVERSTATUS.CAN_NOT_ACCESS_BECAUSE_PROXY)
                {
                    LoadErrorText();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void CheckProxyUpdate()
        {
            LogCtrl.WritelogInfo(LogMessage.MAIN_PAGE_START_CHECK_PROXY);
            // Tells the device-detection handlers to leave auto-login to the finally block below.
            m_WaitCheckProxy = true;

            // Falls back to a width of 950 for the proxy dialog when the window width has not been
            // recorded yet.
            m_MainInfo.widthWin = m_MainInfo.widthWin == 0 ? 950 : m_MainInfo.widthWin;

            var proxyFac = new ProxyFactory();
            var urlRequest = string.Empty;
            // The same server choice decides which URL the proxy check probes.
            if (Utility.requestFromCYMEREL)
            {
                urlRequest = m_appSettings.CYMEREL_Link;
            }
            else
            {
                urlRequest = m_appSettings.UpdateFileInfo;
            }

            try
            {
                #region CheckProxy

                Action action = null;

                // Created signaled, so when the status is already NORMAL nothing waits and the
                // code goes straight to the finally block.
                var _eventWait = new ManualResetEvent(true);
                if (m_ServerStatus != TELRORIX.SERVERSTATUS.NORMAL)
                {
                    // Reset before posting, so the WaitOne below blocks this worker until the
                    // dispatcher action has run the proxy dialog and called Set.
                    _eventWait.Reset();

                    this.Dispatcher.BeginInvoke(action =
                        () =>
                        {
                            // check proxy
                            if (m_ServerStatus == TELRORIX.SERVERSTATUS.CAN_NOT_ACCESS_BECAUSE_PROXY)
                            {
                                // Only the proxy-blocked status asks the server-side proxy check
                                // for a new status. Any other non-normal status goes on unchanged.
                                m_ServerStatus = proxyFac.CheckProxyFromServer(urlRequest, m_MainInfo.widthWin);
                            }

                            // These calls post to the dispatcher again, so the disable takes
                            // effect after this action; the finally block then queues the
                            // re-enable after it.
                            this.LockLoginPage(false);
                            this.LockMyActionsPage(false);
                            _eventWait.Set();
                        }, DispatcherPriority.Normal, null);

                    _eventWait.WaitOne();
                }

                #endregion
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                // Runs whether or not the check threw. It re-enables both panels and clears
                // m_WaitCheckProxy before the deferred auto-login runs.
                LockLoginPage(true);
                LockMyActionsPage(true);
                m_WaitCheckProxy = false;
                // Does the auto-login and hub unlock that MyPrinter_LoadPrinterComplete or
                // m_MyActions_DefaultScanComplete skipped while the proxy check was running.
                if (m_IsPrinterOrScanner)
                {
                    if (m_Login != null)
                    {
                        m_Login.m_isLoginAutoWithNoPrinterOrScan = m_IsPrinterOrScanner;
                        m_Login.AutoLogin();
                    }

                    if (m_DocumentHub != null)
                    {
                        m_DocumentHub.LockPage(m_IsPrinterOrScanner);
                    }
                }

                // The banner stays for any status other than NORMAL, PROXY_FOUND and
                // CAN_NOT_ACCESS_ME_SERVER. The last two store the proxy user name and password
                // instead.
                if ((m_ServerStatus != TELRORIX.SERVERSTATUS.NORMAL) && (m_ServerStatus != TELRORIX.SERVERSTATUS.PROXY_FOUND) &&
                    (m_ServerStatus != TELRORIX.SERVERSTATUS.CAN_NOT_ACCESS_ME_SERVER))
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                                                               {
                                                                   Dp_AlertProxy.Visibility =
                                                                       Visibility.Visible;
                                                               }));
                }
                else if (m_ServerStatus == TELRORIX.SERVERSTATUS.PROXY_FOUND
                         || m_ServerStatus == TELRORIX.SERVERSTATUS.CAN_NOT_ACCESS_ME_SERVER)
                {
                    DocHubManagerCtrl.SaveProxyInfo(Proxy.Instance.UserName, Proxy.Instance.PassWord);
                }
            }
        }

        /// <summary>
        /// Lock My Actions Page
        /// </summary>
        /// <param name="isEnabled"></param>
        private void LockMyActionsPage(bool isEnabled)
        {
            // The panel change is queued on the dispatcher. When enabling, it also clears
            // Login.m_WaitLogin and reloads favorites every time, even if the panel was already
            // enabled. IsEnabled and Opacity change only when the state differs, and a disabled
            // panel is drawn at 0.5 opacity.
            try
            {
                // MyActions is Enabled ?
                if (m_MyActions != null)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (isEnabled)
                        {
                            Login.m_WaitLogin = false;
                            m_MyActions.ReLoadFavorite();
                        }

                        if (m_MyActions.IsEnabled != isEnabled)
                        {
                            m_MyActions.IsEnabled = isEnabled;
                            m_MyActions.Opacity = !isEnabled ? 0.5 : 1;
                        }

                    }), DispatcherPriority.Normal, null);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Lock Documenthub
        /// </summary>
        /// <param name="isEnabled"></param>
        private void LockDocumentHubPage(bool isEnabled)
        {
            // Same pattern as LockMyActionsPage, without the favorites reload and without touching
            // the login wait flag.
            try
            {
                // DocumentHub is Enabled ?
                if (m_DocumentHub != null)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (m_DocumentHub.IsEnabled != isEnabled)
                        {
                            m_DocumentHub.IsEnabled = isEnabled;

                            m_DocumentHub.Opacity = !isEnabled ? 0.5 : 1;
                        }
                    }), DispatcherPriority.Normal, null);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Lock Login Page
        /// </summary>
        /// <param name="isEnabled"></param>
        private void LockLoginPage(bool isEnabled)
        {
            // The change applies only after a printer or scanner has been found. Before that,
            // calls with either value leave the login page as it is.
            try
            {
                // Login is Enabled ?
                if (m_Login != null)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // logged
                        if (m_Login.IsEnabled != isEnabled && m_IsPrinterOrScanner)
                        {
                            m_Login.IsEnabled = isEnabled;

                            m_Login.Opacity = !isEnabled ? 0.5 : 1;
                        }
                    }), DispatcherPriority.Normal, null);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void Login_eventLoginStatus(bool status)
        {
            // A login status change enables or disables the actions panel and the hub together.
            LockMyActionsPage(status);
            LockDocumentHubPage(status);
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // When not logged in, the user expander is disabled and shows the login caption. When
            // logged in, it shows the cloud user name and the logout text.
            SwitchPage.Current.Title = IDS_HEADER.Content.ToString();
            if (!m_appSettings.StatusLogin)
            {
                this.LogInExpander.IsEnabled = false;
                this.txtUser.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGINCAPTION);
            }
            else
            {
                this.LogInExpander.IsEnabled = true;
                this.btnLogOut.Content = LocalizeHelper.Content(LocalizeID.IDS_USERINFO_LOGOUT);
                this.txtUser.Text = RENTAVEX.Entity.ClouldContext.Current.UserName;
            }
        }

        private void MyPrinter_LoadPrinterComplete(bool IsValue)
        {
            // May run off the UI thread: only the spinner change is marshaled, and the flag and
            // auto-login steps run on the calling thread.
            try
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    this.m_MyPrinter.stpProcessringPrinter.Visibility = Visibility.Collapsed;
                    LogCtrl.WritelogInfo("stpProcessringPrinter End");
                }));

                if (IsValue)
                {
                    // m_IsPrinterOrScanner only goes from false to true here. Later true results
                    // and any false result do not start auto-login again.
                    if (!m_IsPrinterOrScanner)
                    {
                        m_IsPrinterOrScanner = IsValue;
                        // During a proxy check the flag is still set, but auto-login and the hub
                        // unlock are left to CheckProxyUpdate's finally block.
                        if (!m_WaitCheckProxy)
                        {
                            if (m_Login != null)
                            {
                                m_Login.m_isLoginAutoWithNoPrinterOrScan = IsValue;
                                m_Login.AutoLogin();
                            }

                            if (m_DocumentHub != null)
                            {
                                m_DocumentHub.LockPage(m_IsPrinterOrScanner);
                            }
                        }
                    }
                }


                // Runs for both true and false results, so the scanner icon follows each printer
                // load.
                if (m_MyActions != null)
                {
                    m_MyActions.m_myAction.ChangeIconScanner();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void OnLoadFavoriteDisplayError(USER_PROFILES_STATE state, string error)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                try
                {
                    IDS_FAILD_DELETE_LOAD_FAVOR.Text = error;

                    // Only SYNC_SUCESS hides the favorites error banner. Every other state shows
                    // it with the given error text.
                    DP_Error_Favorite.Visibility = state == USER_PROFILES_STATE.SYNC_SUCESS ? Visibility.Collapsed : Visibility.Visible;
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        void m_MyActions_DefaultScanComplete(bool status)
        {
            try
            {
                // Same one-way rule as MyPrinter_LoadPrinterComplete: a successful scan detection
                // sets the flag once, and starts auto-login unless a proxy check is running.
                if (status && !m_IsPrinterOrScanner)
                {
                    m_IsPrinterOrScanner = status;
                    if (!m_WaitCheckProxy)
                    {
                        if (m_Login != null)
                        {
                            m_Login.m_isLoginAutoWithNoPrinterOrScan = status;

                            m_Login.AutoLogin();
                        }

                        if (m_DocumentHub != null)
                        {
                            m_DocumentHub.LockPage(m_IsPrinterOrScanner);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        void DefaultScan_EventLogOut()
        {
            // The same reset as btnLogOut_Click, without the confirmation, the cloud context reset
            // and the expander collapse. The login page is locked according to whether a device
            // was found, and InitializeLogin puts it back in the frame.
            try
            {
                m_appSettings.StatusLogin = false;
                m_appSettings.StatusLogOut = true;
                m_Login.LockPage(m_IsPrinterOrScanner);

                if (m_MyActions != null)
                {
                    m_MyActions.ReLoadFavorite();
                }
                InitializeLogin();
                AdjustScanner.ClearData();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void RefreshScanner()
        {
            try
            {
                // A new panel gets the same two subscriptions that LoadPrinterAndScanner adds. An
                // existing panel is refreshed in place.
                if (m_MyActions == null)
                {
                    m_MyActions = new MyActions();
                    Ac_Action.Content = m_MyActions;
                    m_MyActions.DefaultScanComplete += m_MyActions_DefaultScanComplete;
                    this.m_MyActions.EventLoadFavoriteDisplayError += OnLoadFavoriteDisplayError;
                }
                else
                {
                    m_MyActions.Refresh();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void LoadPrinterAndScanner()
        {
            try
            {
                // The whole body runs on the UI thread because it creates controls. The worker
                // thread that calls this only queues it and then ends.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_MyActions = new MyActions();
                    Ac_Action.Content = m_MyActions;
                    m_MyActions.DefaultScanComplete += m_MyActions_DefaultScanComplete;
                    this.m_MyActions.EventLoadFavoriteDisplayError += OnLoadFavoriteDisplayError;
                    m_MyPrinter = new MyPrinter();
                    Pr_Printer.Content = m_MyPrinter;

                }), DispatcherPriority.Normal, null);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        private void MyPrinter_LoadDefaultPrinterComplete(bool IsValue)
        {
            try
            {
                // Only a false result starts the recurring status timer. A true result does
                // nothing here.
                if (!IsValue)
                {
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        UpdateRecurring();
                    }));
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        void m_MyPrinter_LoadPrinter(bool IsLoadPrinter)
        {
            try
            {
                // True means a printer load is starting, so Refresh is disabled. False means it
                // ended, and Refresh waits for the scanner thread as well.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (IsLoadPrinter)
                    {
                        m_MyPrinter.m_isRefresh = true;
                        btnRefresh.IsEnabled = false;
                    }
                    else
                    {
                        m_MyPrinter.m_isRefresh = false;
                        // On a worker thread, the scanner thread's state is polled every 100 ms.
                        // Refresh is enabled again only after that thread stops Running.
                        new Thread(() =>
                        {
                        try
                        {
                        var forceScannerThreadState = m_MyActions.m_myAction.threadGetScanner.ThreadState;
                        // Background thread, so this loop does not keep the process alive on exit.
                        // The scanner thread is read through m_MyActions on each pass.
                        while (true)
                        {
                            // The comparison is exact, so any value other than Running ends the
                            // wait, including Stopped, Unstarted and WaitSleepJoin.
                            if (forceScannerThreadState != ThreadState.Running)
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {

                                    btnRefresh.IsEnabled = true;
                                    if (m_MyActions != null)
                                    {
                                        m_MyActions.m_myAction.ChangeIconScanner();
                                    }
                                }), DispatcherPriority.Normal, null);
                                break;
                            }
                            forceScannerThreadState = m_MyActions.m_myAction.threadGetScanner.ThreadState;
                            Thread.Sleep(100);
                        }
                        }
                        catch (Exception ex)
                        {
                            LogCtrl.WritelogError(ex);
                        }
                        }) { Name = "WaitScannerThread", IsBackground = true }.Start();
                    }
                }), DispatcherPriority.Normal, null);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        public Boolean Initialize()
        {
            // Returns Utility.MultiLanguage(this). The constructor continues only when this is
            // true.
            return Utility.MultiLanguage(this);
        }

        private void InitializeLogin()
        {
            try
            {
                // Queued on the UI thread. It recomputes the device flag only when both panels
                // already exist, otherwise the flag keeps its value, then it shows the Login page
                // and hides the user area.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (m_MyPrinter != null && m_MyActions != null)
                    {
                        m_IsPrinterOrScanner = m_MyPrinter.m_IsPrinter || m_MyActions.m_IsScan;

                        LogCtrl.WritelogDebug(string.Format(LogMessage.MAIN_PAGE_CHECK_HAVE_PRINTER_SCANNER, m_MyPrinter.m_IsPrinter.ToString(), m_MyActions.m_IsScan.ToString(), m_IsPrinterOrScanner.ToString()));
                    }

                    m_Login.LoadEmailRemember();
                    // Drops the frame's newest back entry before navigating, so the frame cannot
                    // go back to the page it is leaving.
                    Fr_Login.NavigationService.RemoveBackEntry();
                    Fr_Login.Content = m_Login;
                    spl_user.Visibility = Visibility.Hidden;

                }), DispatcherPriority.Normal, null);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void UpdateRecurring()
        {
            try
            {
                // The duration is in seconds and parsed with the current culture; for example "30"
                // gives a 30-second interval. If parsing throws, the exception is logged and no
                // timer is created, so polling does not start.
                var updateDuration = double.Parse(m_appSettings.PrinterStatusUpdateDuration);
                m_timer = new DispatcherTimer();
                m_timer.Tick += Update_Tick;
                m_timer.Start();
                // Interval is set after Start; a DispatcherTimer whose Interval changes while
                // running restarts its countdown with the new value.
                m_timer.Interval = TimeSpan.FromSeconds(updateDuration);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        void Update_Tick(object sender, Object e)
        {
            try
            {
                // Goes from -1 to 0 on the first tick. CheckShowAlertOnMain reads this value on
                // its worker thread.
                m_countTick++;

                // Each tick starts a separate thread, so the status queries do not block the UI.
                // The worker stops the timer while it runs.
                var thrPrintAlert = new Thread(CheckShowAlertOnMain) { Name = "ThreadShowAlert" };
                thrPrintAlert.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        private void CheckShowAlertOnMain()
        {
            try
            {
                if (m_timer != null)
                {
                    // The timer stays stopped while this check runs. It is restarted at the end of
                    // the try block and in the catch, so an exception does not end polling.
                    m_timer.Stop();
                }

                // Starts true so tick 0, which reuses the loaded default printer, still updates
                // the error flag.
                bool isGetPrinterStatusValue = true;

                m_currentPrinterMainPage = new PrinterSetting();
                BRATEVEXUtility.CallLORRENIX();
                // Tick 0 takes the default printer that MyPrinter has already loaded. Later ticks
                // query the current status into the fresh PrinterSetting, and the return value
                // reports whether that query succeeded.
                if (m_countTick == 0)
                {
                    m_currentPrinterMainPage = m_MyPrinter.m_defaultPrinter;
                }
                else
                {
                    isGetPrinterStatusValue = m_MyPrinter.UpdateStatusDefaultPrinter(ref m_currentPrinterMainPage);
                }

                // The IP address and the view of the current printer are recomputed on each tick.
                // The view is what the printer page gets when a printer alert is clicked.
                PrinterUtil.getPortAddress(ref m_ipAddressCurrentPrinter, m_currentPrinterMainPage);

                PrinterUtil.CreatePrinterView(ref m_currentPrinterView, m_currentPrinterMainPage);

                // The list entry gets the object returned by ShallowCopy, not m_currentPrinterView
                // itself, which the next tick fills again.
                var tempPrinterViewShowAlert = m_currentPrinterView.ShallowCopy();

                // Invoke blocks this worker until the UI thread has updated the bound printer
                // list. On tick 0 the list is left as loaded. Later ticks replace only the first
                // entry whose name matches.
                this.Dispatcher.Invoke(new Action(() =>
                {
                var tempPrinterPage = m_MyPrinter.m_itemsPrinter;
                var Length = tempPrinterPage.Count;

                if ((Length > 0) && (m_countTick > 0))
                {

                    for (int i = 0; i < Length; i++)
                    {
                        if (PrinterUtil.CompareValue(tempPrinterPage[i].m_name, tempPrinterViewShowAlert.m_name))
                        {
                            tempPrinterPage[i] = tempPrinterViewShowAlert;
                            break;
                        }
                    }
                }
                }));

                // When the status query failed, m_isErrPrStt keeps the previous tick's value.
                if (isGetPrinterStatusValue)
                {
                    CheckUpdatePrinterStatus();
                }

                // The alert list is emptied on each tick, before the firmware alerts are rebuilt
                // below and the printer alerts are added in ShowAlert.
                this.Dispatcher.Invoke(new Action(() => m_lstAlertDescription.Clear()));

                var _swList = SoftwareUtils.ReadAllFiles();
                if (_swList != null)
                {
                    //Kiểm tra phiên bản mới đã được cập nhật hay chưa.
                    foreach (SoftwareINI sw in _swList)
                    {
                        // At most one ini file is deleted per tick: the one for this module whose
                        // version no longer needs an update compared with the installed latest
                        // version.
                        if (sw.ModuleID.Equals
                            (m_appSettings.ModuleID)
                            && !Utility.IsNeedUpdate
                            (m_appSettings.LatestVersion, sw.LastestVersion))
                        {
                            SoftwareUtils.DeleteSwIni(sw.ModuleID);
                            break;
                        }
                    }

                    // Re-read after the deletion, so any ini file left over means an application
                    // update is still pending. If the first read returned null, m_isCheckAppVer
                    // keeps its previous value.
                    var allFile = SoftwareUtils.ReadAllFiles();
                    if (allFile != null && allFile.Count > 0)
                    {
                        m_isCheckAppVer = true;
                    }
                    else
                    {
                        m_isCheckAppVer = false;
                    }
                }

                // Runs on this worker thread, so a server update check does not block the UI.
                AutoCheckUpdate();

                // Each installed printer is matched to its last-check entries by printer ID. Each
                // matching entry with both a version and a version name gives one firmware alert.
                foreach (PrinterSetting printer in m_MyPrinter.m_printerList)
                {
                    string currentPrinterId = string.Empty;
                    PrinterUtil.GetPrinterID(ref currentPrinterId, printer);

                    var lastCheckInis = LastCheckINI.Instance.LastCheck;
                    foreach (LastCheckINI lastCheck in lastCheckInis)
                    {
                        if (currentPrinterId.Equals(lastCheck.PrinterID))
                        {
                            if (!string.IsNullOrEmpty(lastCheck.LatestServerFWversion)
                                && !string.IsNullOrEmpty(lastCheck.LatestServerFWversionName))
                            {
                                try
                                {
                                    var alertDescription = new AlertDescription();
                                    // The ID is the prefix, the separator and the printer name.
                                    // FindOutMore_MouseLeftButtonDown matches the prefix, and
                                    // SwitchToUpdate reads the name back from after the separator.
                                    alertDescription.alert_id = "FirmwareUpdate" + Constant.SEPERATE_PRINTER_ID + printer.nameOS;
                                    alertDescription.alert_icon = "pack://application:,,,/Image/ico_info_blue.png";
                                    alertDescription.alert_link = m_strUpdateNow + ".";
                                    // The printer name replaces the "{Printer name}" placeholder
                                    // in the localized text.
                                    alertDescription.alert_text = m_strFirmwareUpdate.Replace("{Printer name}", printer.nameOS);
                                    alertDescription.alert_width = this.ActualWidth - 220;

                                    LogCtrl.WritelogInfo(LogMessage.MAIN_PAGE_ADD_ALERT + (printer.nameOS ?? string.Empty));

                                    string tempPrinterIpAddress = string.Empty;
                                    PrinterUtil.getPortAddress(ref tempPrinterIpAddress, printer);
                                    alertDescription.alert_address = tempPrinterIpAddress;
                                    alertDescription.alert_portName = printer.portName;
                                    alertDescription.alert_driverName = printer.driverName;
                                    alertDescription.alert_modelName = printer.PrinterModelName;

                                    // Added on the UI thread because the list is bound to the
                                    // multi-alert view.
                                    this.Dispatcher.Invoke(new Action(() => m_lstAlertDescription.Add(alertDescription)));

                                }
                                catch (Exception ex)
                                {
                                    LogCtrl.WritelogError(ex);
                                }
                            }
                        }
                    }
                }

                // The list was cleared above and has only firmware alerts so far, so any count
                // here means at least one firmware update.
                m_isCheckFWVer = m_lstAlertDescription.ListAlert.Count > 0;

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The flags are passed to ShowAlert on the UI thread, where the printer error
                    // alerts are added to the same list.
                    ShowAlert(m_isCheckAppVer, m_isCheckFWVer, m_isErrPrStt);
                }));

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Only when the printer page is showing the same printer, matched by name and
                    // IP, with the overview tab selected, are its icon, warnings, status, trays
                    // and toner refreshed.
                    if (SwitchPage.Current.mainWindow.main.Content.ToString().Equals("RENTAVEX.View.PrinterPage"))
                    {
                        String currentPrinterIpAddress = SwitchPage.Current.PrinterPage.m_currentPrinterIpAddress;
                        String tempCurrentPrinterName = m_currentPrinterMainPage.nameOS;
                        String printerNameDisplayed = SwitchPage.Current.PrinterPage.m_currentPrinterName;

                        if (PrinterUtil.CompareValue(tempCurrentPrinterName, printerNameDisplayed)
                            && PrinterUtil.CompareValue(m_ipAddressCurrentPrinter, currentPrinterIpAddress)
                            && SwitchPage.Current.PrinterPage.IDS_OVERVIEW_TAB.IsSelected)
                        {
                            SwitchPage.Current.PrinterPage.LoadIconPrinter(m_currentPrinterMainPage);
                            SwitchPage.Current.PrinterPage.ShowMessageWarning(m_currentPrinterMainPage);
                            SwitchPage.Current.PrinterPage.ShowMessageUpdate(m_currentPrinterMainPage);
                            SwitchPage.Current.PrinterPage.DisplayPrinterStatus(m_currentPrinterMainPage);
                            SwitchPage.Current.PrinterPage.UpdateTrayAndTonerStatus(m_currentPrinterMainPage);
                        }
                    }
                }));

                if (m_timer != null)
                {
                    m_timer.Start();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                if (m_timer != null)
                {
                    m_timer.Start();
                }
            }
            finally
            {
                // Runs after every tick, even after an error: this setting is reset and the
                // settings file is saved.
                UserSettings.Instance.NeedShowAlertInPrinterDialog = Constant.SETTING_VALUE_0;
                UserSettings.SaveXMLFile(false);
            }
        }

        /// <summary>
        /// Check Update Duration
        /// Latest Check + Duration >= Now: Auto check updated
        /// </summary>
        private void AutoCheckUpdate()
        {
            try
            {
                // Loads the general settings first, so UpdateServiceLastCheck holds the stored
                // value.
                Firmware.ReadGeneral();
                // An empty duration setting turns the automatic server check off.
                if (string.IsNullOrEmpty(m_appSettings.DashVersionCheckDuration))
                {
                    return;
                }
                LogCtrl.WritelogInfo(LogMessage.MAIN_PAGE_UPDATE_SERVICE_LAST_CHECK + (General.Instance.UpdateServiceLastCheck ?? string.Empty));
                if (!string.IsNullOrEmpty(General.Instance.UpdateServiceLastCheck))
                {
                    try
                    {
                        // The duration is in days. Last check at 10:00 and duration "1": at 09:00
                        // the next day, 23 h − 24 h is negative, so it returns. At 11:00 it is +1
                        // h, so the check runs.
                        var lastCheck = Convert.ToDateTime(General.Instance.UpdateServiceLastCheck);
                        var duration = Convert.ToDouble(m_appSettings.DashVersionCheckDuration);

                        //**** CheckDuration
                        var durationTimeSpan = TimeSpan.FromDays(duration);

                        //**** Now
                        var minute = DateTime.Now.Subtract(lastCheck) - durationTimeSpan;

                        if (minute.TotalSeconds < 0)
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogError(ex);
                        // A last-check value that does not parse is cleared, and the check then
                        // goes ahead as if it had never run.
                        General.Instance.UpdateServiceLastCheck = string.Empty;
                    }
                }

                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return;
                }

                // A null list from the server file reader means there is nothing to update, so no
                // update starts.
                List<TELRORIX.XmlHelper.XmlServer.File> files = ReadXmlServer.ReadAll();
                if (files == null)
                {
                    return;
                }

                m_autoUpdate.Start(files);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void CheckUpdatePrinterStatus()
        {
            try
            {

                // Only the Error and Pause states count as a printer error. Every other device
                // status clears the flag.
                if (m_currentPrinterMainPage.deviceStatus == (int)PrinterUtil.UpdatePSM.Error ||
                  m_currentPrinterMainPage.deviceStatus == (int)PrinterUtil.UpdatePSM.Pause)
                {
                    m_isErrPrStt = true;
                }
                else
                {
                    m_isErrPrStt = false;
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Show Alert
        /// </summary>
        public void ShowAlert(bool isAppUpdate, bool isFWUpdate, bool isErrorPrt)
        {
            try
            {
                // Every banner is hidden first, so each call rebuilds the alert area from the
                // flags and the list.
                this.Red_Alert.Visibility = System.Windows.Visibility.Collapsed;
                this.Warning_Alert.Visibility = System.Windows.Visibility.Collapsed;
                this.Blue_Alert.Visibility = System.Windows.Visibility.Collapsed;
                this.Blue_Alert_Text.Visibility = System.Windows.Visibility.Collapsed;
                this.Multi_Alert.Visibility = System.Windows.Visibility.Collapsed;

                LogCtrl.WritelogInfo(string.Format(LogMessage.MAIN_PAGE_SHOW_ALERT, isAppUpdate, isFWUpdate, isErrorPrt));

                //Everything OK. Hide alert area.
                if (!isAppUpdate && !isFWUpdate && !isErrorPrt)
                {
                    return;
                }

                // The count before and after adding the printer error alerts shows whether any
                // were added. If none were added, the printer error is ignored below.
                var count1 = m_lstAlertDescription.ListAlert.Count;

                if (isErrorPrt)
                {
                    PrinterUtil.ConvertListAlertDescription(m_currentPrinterMainPage, ref m_lstAlertDescription, m_MyPrinter.m_lstAlertErrorText, m_MyPrinter.m_isClosedAlert, this.ActualWidth);
                }

                var count2 = m_lstAlertDescription.ListAlert.Count;

                // Printer
                if (count1 == count2)
                {
                    isErrorPrt = false;
                }

                LogCtrl.WritelogInfo("m_lstAlertDescription.ListAlert.Count: " + m_lstAlertDescription.ListAlert.Count);
                // Software + Firmware + Printer
                if (m_lstAlertDescription.ListAlert.Count <= 1)
                {
                    //0
                    if (m_lstAlertDescription.ListAlert.Count == 0)
                    {
                        //Software
                        if (isAppUpdate)
                        {
                            if (!string.IsNullOrEmpty(m_strSoftwareUpdate))
                            {
                                Blue_Alert_Text.Text = m_strSoftwareUpdate;
                                Blue_Alert.Visibility = System.Windows.Visibility.Visible;
                                Blue_Alert_Text.Visibility = System.Windows.Visibility.Visible;

                                CheckVisibleScrollbar();
                            }
                        }

                    }
                    //1
                    else if (m_lstAlertDescription.ListAlert.Count == 1)
                    {
                        //Software
                        if (isAppUpdate)
                        {
                            var alertDescription = CreateAlertAppUpdate();

                            m_lstAlertDescription.Add(alertDescription);

                            Multi_Alert.Visibility = System.Windows.Visibility.Visible;

                            CheckVisibleScrollbar();
                        }
                        //Firmware
                        else if (isFWUpdate)
                        {
                            if (!string.IsNullOrEmpty(m_lstAlertDescription.ListAlert[0].alert_text))
                            {
                                Blue_Alert_Text.Text = m_lstAlertDescription.ListAlert[0].alert_text;
                                Blue_Alert.Visibility = System.Windows.Visibility.Visible;
                                Blue_Alert_Text.Visibility = System.Windows.Visibility.Visible;

                                CheckVisibleScrollbar();
                            }
                        }
                        //Printer
                        else if (isErrorPrt)
                        {
                            if (!string.IsNullOrEmpty(m_lstAlertDescription.ListAlert[0].alert_text))
                            {
                                // The single printer alert uses the warning banner or the red
                                // banner, depending on its warning flag.
                                if (m_lstAlertDescription.ListAlert[0].alert_isWarning)
                                {
                                    Warning_Alert.Visibility = System.Windows.Visibility.Visible;
                                    this.WARN_Alert_Text.Visibility = System.Windows.Visibility.Visible;
                                    this.WARN_Alert_Text.Text =
                                        m_lstAlertDescription.ListAlert[0].alert_text;

                                    CheckVisibleScrollbar();
                                }
                                else
                                {
                                    Red_Alert.Visibility = System.Windows.Visibility.Visible;
                                    this.Red_Alert_Text.Visibility = System.Windows.Visibility.Visible;
                                    this.Red_Alert_Text.Text =
                                        m_lstAlertDescription.ListAlert[0].alert_text;

                                    CheckVisibleScrollbar();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In the multi list, warning entries get the alert1 icon, and a pending
                    // software update is added last.
                    foreach (var value in m_lstAlertDescription.ListAlert.Where(value => value.alert_isWarning))
                    {
                        value.alert_icon = "pack://application:,,,/Image/alert1.png";
                    }

                    if (isAppUpdate)
                    {
                        var alertAppUpdate = CreateAlertAppUpdate();
                        m_lstAlertDescription.Add(alertAppUpdate);
                    }
                    Multi_Alert.Visibility = System.Windows.Visibility.Visible;

                    CheckVisibleScrollbar();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                LogCtrl.WritelogInfo(LogMessage.TIME_TO_SHOW_ALERT + DateTime.Now.ToString());
            }
        }

        private AlertDescription CreateAlertAppUpdate()
        {
            // The ID "ApplicationUpdate" is what FindOutMore_MouseLeftButtonDown matches to open
            // the settings dialog.
            return new AlertDescription
            {
                alert_id = "ApplicationUpdate",
                alert_icon = "pack://application:,,,/Image/ico_info_blue.png",
                alert_link = m_strUpdateNow + ".",
                alert_text = m_strSoftwareUpdate,
                alert_width = this.ActualWidth - 220
            };
        }

        /// <summary>
        /// Click Find out more (multi or single)
        /// </summary>
        private void FindOutMore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var textBlock = sender as TextBlock;
                if (textBlock == null)
                {
                    return;
                }

                // The clicked text block's ToolTip holds the ID of its alert.
                var alertID = textBlock.ToolTip.ToString();
                if (string.IsNullOrEmpty(alertID))
                {
                    return;
                }

                if (alertID.Equals("PrinterError"))
                {
                    SwitchPage.Current.SwitchPrinterPage(m_currentPrinterView, m_MyPrinter.m_printerList);
                }
                else if (alertID.Equals("ApplicationUpdate"))
                {
                    CallSettingForm();
                }
                else if (alertID.Contains("FirmwareUpdate"))
                {
                    var printerIp = string.Empty;
                    var printerModel = string.Empty;
                    var driverName = string.Empty;
                    var portName = string.Empty;

                    // The first alert with the same ID supplies the printer details. If any of the
                    // four is empty, the click does nothing.
                    foreach (var value in m_lstAlertDescription.ListAlert.Where(value => value.alert_id.Equals(alertID)))
                    {
                        printerIp = value.alert_address;
                        printerModel = value.alert_ModelName;
                        driverName = value.alert_driverName;
                        portName = value.alert_portName;

                        break;
                    }

                    if (string.IsNullOrEmpty(printerIp) || string.IsNullOrEmpty(printerModel)
                        || string.IsNullOrEmpty(driverName) || string.IsNullOrEmpty(portName))
                    {
                        return;
                    }

                    SwitchToUpdate(alertID, printerIp, printerModel, driverName, portName);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void SwitchToUpdate(string idAlert, string ipAddress, string printerModel, string driverName, string portName)
        {
            //Get Printer name
            var position = idAlert.IndexOf(Constant.SEPERATE_PRINTER_ID,
                                           System.StringComparison.Ordinal);
            // The printer name is the text after the first character of the first separator in the
            // ID, for example "PrinterA" from "FirmwareUpdate" + separator + "PrinterA".
            if (idAlert.Length < position + 1)
            {
                return;
            }

            var printerName = idAlert.Substring(position + 1);
            if (string.IsNullOrEmpty(printerName) || string.IsNullOrEmpty(ipAddress))
            {
                return;
            }

            var connect = string.Empty;

            //detect printer connecton
            if (ipAddress.Contains("USB"))
            {
                connect = "USB";
            }
            else //"NetWork";
            {
                connect = "NetWork";
            }

            var firmwarePrinterView = new PrinterView();
            firmwarePrinterView.m_name = printerName;
            firmwarePrinterView.m_connect = connect;
            firmwarePrinterView.m_ipAddress = ipAddress;
            firmwarePrinterView.m_printerPort = portName;
            firmwarePrinterView.m_printerDriver = driverName;
            firmwarePrinterView.m_printerModel = printerModel;

            SwitchPage.Current.SwitchPrinterPage(firmwarePrinterView, m_MyPrinter.m_printerList);

            // After the switch, tab index 2 of the printer page is selected.
            SwitchPage.Current.PrinterPage.tabControl.SelectedIndex = 2;
        }

        /// <summary>
        /// Display printer error
        /// </summary>
        private void RedAlert_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the printer page for the view built on the last tick and the full printer
                // list.
                SwitchPage.Current.SwitchPrinterPage(m_currentPrinterView, m_MyPrinter.m_printerList);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void BlueAlert_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                //Firmware
                if (m_isCheckFWVer)
                {
                    if (m_lstAlertDescription.ListAlert.Count == 0
                        || string.IsNullOrEmpty(m_lstAlertDescription.ListAlert[0].alert_id)
                        || string.IsNullOrEmpty(m_lstAlertDescription.ListAlert[0].alert_address))
                    {
                        return;
                    }

                    var firstAlert = m_lstAlertDescription.ListAlert[0];
                    SwitchToUpdate(firstAlert.alert_id, firstAlert.alert_address, firstAlert.alert_modelName,
                                   firstAlert.alert_driverName, firstAlert.alert_portName);
                }
                //Software
                else
                {
                    CallSettingForm();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void SetOverLayUI(bool value)
        {
            try
            {
                // Raised only when a listener is attached. Listener exceptions are logged.
                if (EventShowOrHideOverLayUI != null)
                {
                    EventShowOrHideOverLayUI(value);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void CallSettingForm()
        {
            try
            {
                // Opens the settings dialog on the update tab. ShowDialog blocks until it closes,
                // and then the overlay is hidden.
                var setting = new Setting();
                setting.IDS_ALERTUPDATE_TAB.IsSelected = true;
                SetOverLayUI(true);

                setting.Owner = SwitchPage.Current.mainWindow;
                setting.ShowInTaskbar = false;
                setting.ShowDialog();
                SetOverLayUI(false);
            }
            catch (System.InvalidOperationException ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Alert is closed
        /// </summary>
        private void Image_Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The closed flag and the recorded alert texts are passed to
                // ConvertListAlertDescription on later ticks. Refresh clears both.
                m_MyPrinter.m_isClosedAlert = true;

                if (m_lstAlertDescription.ListAlert.Count > 0)
                {
                    var countErr = m_lstAlertDescription.ListAlert.Count;
                    for (var i = 0; i < countErr; i++)
                    {
                        var text = m_lstAlertDescription.ListAlert[i].alert_text;

                        m_MyPrinter.m_lstAlertErrorText.Add(text);
                    }
                }

                Red_Alert.Visibility = System.Windows.Visibility.Collapsed;
                Warning_Alert.Visibility = System.Windows.Visibility.Collapsed;
                Blue_Alert.Visibility = System.Windows.Visibility.Collapsed;
                Multi_Alert.Visibility = System.Windows.Visibility.Collapsed;

                CheckVisibleScrollbar();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void F_Login_ButtonLoginClick()
        {
            try
            {
                //Set Login Name
                txtUser.Text = RENTAVEX.Entity.ClouldContext.Current.UserName;

                //reload after login
                if (m_DocumentHub == null)
                {
                    m_DocumentHub = new DocumentHub();
                }
                else
                {
                    if (m_appSettings.StatusLogin)
                    {
                        m_DocumentHub.ThreadLoadService();
                    }
                }

                Fr_Login.NavigationService.RemoveBackEntry();
                Fr_Login.Content = m_DocumentHub;

                // Only a confirmed login enables the user expander. Otherwise it keeps its current
                // state.
                if (m_appSettings.StatusLogin)
                {
                    this.LogInExpander.IsEnabled = true;
                }

                spl_user.Visibility = Visibility.Visible;

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void m_Login_ButtonSkipLoginClick()
        {
            try
            {
                // Invoke runs the whole switch synchronously on the UI thread, whichever thread
                // raised the event.
                this.Dispatcher.Invoke(new Action(() =>
        {
            if (!m_appSettings.StatusLogin)
            {
                this.LogInExpander.IsEnabled = false;
                this.txtUser.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGINCAPTION);
            }
            else
            {
                this.LogInExpander.IsEnabled = true;
                this.btnLogOut.Content = LocalizeHelper.Content(LocalizeID.IDS_USERINFO_LOGOUT);
                this.txtUser.Text = RENTAVEX.Entity.ClouldContext.Current.UserName;
            }

            //reload after login
            if (m_DocumentHub == null)
            {
                m_DocumentHub = new DocumentHub();
            }
            else
            {
                if (m_appSettings.StatusLogin)
                {
                    m_DocumentHub.ThreadLoadService();
                }
            }

            Fr_Login.NavigationService.RemoveBackEntry();
            Fr_Login.Content = m_DocumentHub;
            spl_user.Visibility = Visibility.Visible;
        }));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void spl_user_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The login dialog opens only when nobody is logged in and no login is pending.
            if (!CheckEnableClickLogin())
            {
                return;
            }
            if (EventShowOrHideOverLayUI != null)
            {
                EventShowOrHideOverLayUI(true);
            }
            var dlgLogIn = new DlgLogIn();
            var resultShow = dlgLogIn.ShowDialog();
            if (resultShow == true && resultShow != null)
            //login
            {
                // Credentials that fail the email and password format check, and a missing
                // network, stop here with a message.
                if (!Utility.ValidateEmailAndPassword(dlgLogIn.m_Email, dlgLogIn.m_Password))
                {
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, m_MainInfo.widthWin);
                    return;
                }

                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    m_MainInfo.widthWin = m_MainInfo.widthWin == 0 ? 950 : m_MainInfo.widthWin;
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, null,
                                             LocalizeID.IDS_LOGIN_NETWORK_ERROR, m_MainInfo.widthWin);
                    return;
                }

                if (EventShowOrHideOverLayUI != null)
                {
                    EventShowOrHideOverLayUI(false);
                }

                // If no Login page exists yet, one is created with the same three handlers the
                // constructor attaches.
                if (m_Login == null)
                {
                    m_Login = new Login();
                    m_Login.ButtonLoginClick += new Login.EventLoadDocumentHub(F_Login_ButtonLoginClick);
                    m_Login.ButtonSkipLoginClick += m_Login_ButtonSkipLoginClick;

                    m_Login.eventLoginStatus += Login_eventLoginStatus;
                }
                // Makes Login_EventCheckLoginSuccess show the incorrect-credentials message if
                // this request fails.
                Utility.isRequestLoginFromMain = true;

                m_Login.RequestLogin(dlgLogIn.m_Email, dlgLogIn.m_Password, dlgLogIn.m_KeepLogin);
            }
            else
            {
                if (EventShowOrHideOverLayUI != null)
                {
                    EventShowOrHideOverLayUI(false);
                }
            }
        }

        private bool CheckEnableClickLogin()
        {
            // Blocks clicks while logged in or while Login.m_WaitLogin is set. LockMyActionsPage
            // clears that flag when it enables the actions panel.
            if (AppSettings.CreateInstance().StatusLogin || Login.m_WaitLogin)
            {
                return false;
            }

            return true;
        }

        private void btnLogOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var ret = MessageUtils.ShowMessage
                    (MessageUtils.MessageType.OKCancel, MessageID.IDS_HUB_HEADER, MessageID.MSG_CONFIRM_LOGOUT, this.ActualWidth, true);

                // Only OK logs out. Cancel leaves everything as it was.
                if (ret == MessageUtils.MessageResult.OK)
                {
                    // Remove cache user login.
                    ClouldContext.Reset();

                    m_appSettings.StatusLogin = false;

                    m_appSettings.StatusLogOut = true;

                    AdjustScanner.ClearData();

                    //Close expander
                    LogInExpander.IsExpanded = false;
                    // The login page is locked according to whether a device was found, and
                    // InitializeLogin puts it back in the frame.
                    m_Login.LockPage(m_IsPrinterOrScanner);

                    if (m_MyActions != null)
                    {
                        m_MyActions.ReLoadFavorite();
                    }

                    InitializeLogin();

                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Reload Favorite
        /// </summary>
        public void m_Action_LoadFavorite()
        {
            try
            {
                // Creates the actions panel if it does not exist yet, without the event
                // subscriptions LoadPrinterAndScanner adds, and reloads favorites either way.
                if (m_MyActions == null)
                {
                    m_MyActions = new MyActions();
                    Ac_Action.Content = m_MyActions;
                    m_MyActions.ReLoadFavorite();
                }
                else
                {
                    m_MyActions.ReLoadFavorite();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void btn_Refresh(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The refresh control is handled through a mouse event, so its disabled state is
                // checked here.
                if (!btnRefresh.IsEnabled)
                {
                    return;
                }

                Dp_AlertProxy.Visibility = Visibility.Collapsed;
                m_MyPrinter.m_isClosedAlert = false;
                m_MyPrinter.m_lstAlertErrorText.Clear();

                CheckBypassProxy();
                m_MyActions.IDS_MYACTION_SCAN_SETTING.Visibility = Visibility.Collapsed;

                //clear alert.ini
                string appdataFoldername = BRATEVEXUtility.GetAppDataFolderName();
                // The alert error file in the all-users app data folder is deleted, so alert state
                // starts empty.
                string allUserFileAlertError = Path.Combine(BRATEVEXUtility.GetAllUserPath(appdataFoldername), "AlertError.ini");
                if (!string.IsNullOrEmpty(allUserFileAlertError))
                {
                    BRATEVEXUtility.DeleteFileINI(allUserFileAlertError, true);
                }


                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LogCtrl.WritelogInfo("stpProcessringPrinter Start");
                    m_MyPrinter.stpProcessringPrinter.Visibility = Visibility.Visible;
                }), DispatcherPriority.Normal, null);

                // The device flag is reset, and the hub and login page are locked until detection
                // finds a printer or scanner again.
                m_IsPrinterOrScanner = false;
                btnRefresh.IsEnabled = false;

                // Lock documentHUB
                if (m_DocumentHub != null)
                {
                    m_DocumentHub.LockPage(false);
                }

                // Lock Login
                if (m_Login != null)
                {
                    m_Login.LockPage(false);
                }

                m_MyPrinter.RefreshMainView();
                RefreshScanner();
                Red_Alert.Visibility = Visibility.Collapsed;
                Warning_Alert.Visibility = Visibility.Collapsed;
                Blue_Alert.Visibility = Visibility.Collapsed;
                Blue_Alert_Text.Visibility = Visibility.Collapsed;
                Multi_Alert.Visibility = Visibility.Collapsed;
                CheckVisibleScrollbar();
                // The tick counter and the timer are reset. Polling resumes only when a new
                // default printer load reports false and UpdateRecurring runs again.
                m_countTick = -1;

                if (m_timer != null)
                {
                    m_timer.Stop();
                    m_timer = null;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void Page_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Reads the window width from its own MainInfo variable and keeps 250 for the rest
                // of the layout; for example, a width of 950 allows 700 for alert text.
                MainInfo m_MainInfo = MainInfo.CreateInstance();
                RED_ALT_TEXT.MaxWidth = m_MainInfo.widthWin - 250;
                stp_blue_alert.MaxWidth = m_MainInfo.widthWin - 250;

                CheckVisibleScrollbar();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void CheckVisibleScrollbar()
        {
            try
            {
                double heightAlert = 0;

                // Measuring with unlimited size gives the natural height of the alert stack.
                stp_Alert.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                heightAlert = stp_Alert.DesiredSize.Height;

                double heightMainWindow = m_MainInfo.heightWin;
                if (heightMainWindow != 0)
                {
                    // A window taller than its minimum hides the scrollbar and shrinks the three
                    // panels by 128 plus the alert height; for example, 800 − (128 + 40) = 632.
                    // Otherwise the panels keep the height minus 128, and the scrollbar shows when
                    // needed.
                    if (heightMainWindow > SwitchPage.Current.mainWindow.MinHeight)
                    {
                        MainScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                        Fr_Login.Height = m_MainInfo.heightWin - (128 + heightAlert);
                        Ac_Action.Height = m_MainInfo.heightWin - (128 + heightAlert);
                        Pr_Printer.Height = m_MainInfo.heightWin - (128 + heightAlert);
                    }
                    else
                    {
                        MainScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                        Fr_Login.Height = m_MainInfo.heightWin - (128);
                        Ac_Action.Height = m_MainInfo.heightWin - (128);
                        Pr_Printer.Height = m_MainInfo.heightWin - (128);
                    }
                }
                else
                {
                    // A window height of 0 means it has not been recorded yet, so the layout is
                    // left as it is.
                    return;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        //Collapse Expander if click somewhere else
        private void mainPage_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                var source = e.Source as System.Windows.Media.Visual;
                // A click anywhere outside the user expander collapses it.
                if (!source.IsDescendantOf(this.LogInExpander))
                {
                    this.LogInExpander.IsExpanded = false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void closeProxyAlert_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Hides the proxy banner and recomputes the panel heights for the smaller alert
                // area.
                Dp_AlertProxy.Visibility = Visibility.Collapsed;
                CheckVisibleScrollbar();
            }));

        }

        private void closeFavoriteAlert_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Hides the favorites error banner and recomputes the panel heights.
                DP_Error_Favorite.Visibility = Visibility.Collapsed;
                CheckVisibleScrollbar();
            }));
        }
    }
}
