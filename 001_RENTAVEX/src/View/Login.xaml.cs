/*
 * Code-behind for a WPF login page. It validates the typed email and password, runs a proxy check
 * on one background STA thread and then the login call on a second one, and sends results back to
 * the UI through the Dispatcher. The click handler (also reached by pressing Enter) or
 * RequestLogin starts CheckBypassProxy, which raises EventCheckProxyCompleted. The constructor
 * wires that event to OnCheckProxyCompleted, which starts Login_Start. Login_Start stores the
 * server's result code in m_IsSuccessLogin and raises LoginComplate, whose handler updates the
 * page. The static flags are shared with AutoLogin and outside callers, so their values track
 * where the login chain currently stands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RENTAVEX.Common;
using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Controller.MyAction;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;
using MahApps.Metro.Controls;
using System.Diagnostics;

namespace RENTAVEX.View
{
    public partial class Login : Page, IDash7
    {
        #region Members
        /// <summary>
        /// Static flag that AutoLogin clears when it starts a login and Login_Complate's dispatcher
        /// callback sets again. While it is false, AutoLogin does not unlock the page.
        /// </summary>
        public static bool m_LoginSucess = true;
        /// <summary>
        /// Holds the enabled state that the click and completion handlers last passed to LockPage:
        /// false while a login runs or after a success, true after a validation or login failure.
        /// </summary>
        public static bool m_IsLogin = true;
        /// <summary>
        /// Set to true whenever a proxy check or a login begins. Nothing in this class sets it back
        /// to false.
        /// </summary>
        public static bool m_WaitLogin = false;
        /// <summary>
        /// Raised from Login_Complate on the UI thread, only when the login result code is 0.
        /// </summary>
        public event EventLoadDocumentHub ButtonLoginClick;
        /// <summary>
        /// Raised by the skip link, and by AutoLogin when Utility.StatusLoginSBM is "FALSE".
        /// </summary>
        public event EventLoadDocumentHub ButtonSkipLoginClick;
        /// <summary>
        /// Raised by Login_Start on the login worker thread whether the login succeeded or not. The
        /// constructor subscribes Login_Complate to it.
        /// </summary>
        public event EventCompleteLogin LoginComplate;
        /// <summary>
        /// Receives false when a proxy check or login starts and true when Login_Start finishes,
        /// including its exception path.
        /// </summary>
        public event EventStatusLogin eventLoginStatus;
        /// <summary>
        /// Links the proxy check to the login: CheckBypassProxy always raises it in its finally
        /// block.
        /// </summary>
        public event EventCheckProxy EventCheckProxyCompleted;
        public static event ReloadHeightContent EventReloadHeightContent;
        public static event EventHiddenListCloud onHiddenListCloud;
        /// <summary>
        /// Receives the raw login result code, but only when Login_Start completes without
        /// throwing.
        /// </summary>
        public static event CheckLoginSuccess EventCheckLoginSuccess;
        /// <summary>
        /// Result code from DocHubManagerCtrl.LoginAsync, -1 before any attempt. 0 is success; -2,
        /// -3 and 1 are shown as network errors; any other value is shown as wrong credentials. It
        /// is written on the worker thread and read in the callback that Login_Complate queues.
        /// </summary>
        private int m_IsSuccessLogin = -1;
        private readonly AppSettings m_AppSeting = AppSettings.CreateInstance();
        private readonly UserSettings m_UserSetting = UserSettings.Instance;
        private readonly MainInfo m_MainInfo = MainInfo.CreateInstance();
        /// <summary>
        /// Gate for both AutoLogin branches. The constructor sets it to false, so AutoLogin neither
        /// starts a login nor unlocks the page until a caller sets it to true.
        /// </summary>
        public bool m_isLoginAutoWithNoPrinterOrScan;
        #endregion
        #region Constructor

        public Login()
        {
            InitializeComponent();
            // Both texts are looked up by the element's own Name as the localization key.
            IDS_LEAR_MORE.Text = LocalizeHelper.Content(IDS_LEAR_MORE.Name);
            IDS_LEAR_MORE_RENVELIN.Text = LocalizeHelper.Content(IDS_LEAR_MORE_RENVELIN.Name);

            // The handlers are wired only when localization succeeds. Otherwise
            // EventCheckProxyCompleted has no subscriber, and a proxy check never leads to a
            // login.
            if (Initialize())
            {
                m_isLoginAutoWithNoPrinterOrScan = false;
                LoginComplate += Login_Complate;
                EventCheckProxyCompleted += OnCheckProxyCompleted;
                Loaded += Login_Loaded;
                run_Skipstep.MouseLeftButtonDown += EventSkipLogin;
                // Queues disabling and dimming, so the page starts locked until some later
                // LockPage(true), from AutoLogin, a failed login or an error in LoadEmailRemember.
                LockPage(false);
                LoadSkipThisStep();
            }
            else
            {
                LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
            }
        }

        /// <summary>
        /// Rebuilds the email autocomplete list from the stored accounts each time the page loads.
        /// Clearing first keeps entries from doubling when the page is loaded again.
        /// </summary>
        void Login_Loaded(object sender, RoutedEventArgs e)
        {
            txtEmail.Clear();
            AccountCYMEREL.Read();
            var _cls_listAc = AccountCYMEREL.Instance;
            foreach (Account _acc in _cls_listAc.listAccount)
            {
                txtEmail.AddItem(new AutoCompleteEntry(_acc.UserName));
            }
        } 
        #endregion
        #region Event

        /// <summary>
        /// Signatures of the events above. EventCheckProxy carries the user name and password from
        /// the proxy check on to the login.
        /// </summary>
        public delegate void EventLoadDocumentHub();
        
        public delegate void EventCompleteLogin();

        public delegate void EventStatusLogin(bool status);

        public delegate void EventCheckProxy(string user, string pass);

        public delegate void ReloadHeightContent();

        public delegate void EventHiddenListCloud();

        public delegate void CheckLoginSuccess(int isSuccessLogin);
        
        /// <summary>
        /// Runs on the CheckBypassProxy thread, since that thread raises the event. The blocking
        /// login call therefore gets another dedicated STA thread instead of running on the UI
        /// thread.
        /// </summary>
        private void OnCheckProxyCompleted(string user, string pass)
        {
            ThreadStart _ts;
            Thread _td;
            try
            {
                m_WaitLogin = true;
                _ts = delegate
                          {
                              Login_Start(user, pass);
                          };
                _td = new Thread(_ts)
                          {
                              Name = "ThreadLogin"
                          };
                _td.SetApartmentState(ApartmentState.STA);
                _td.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Enable or disable page
        /// </summary>
        /// <param name="isEnabled">trun if enable page</param>
        public void LockPage(bool isEnabled)
        {
            ThreadStart _ts;
            try
            {
                // Queued through Dispatcher.BeginInvoke, so it can be called from worker threads.
                // The change happens later, not before LockPage returns. Disabled pages are drawn
                // at half opacity.
                _ts = delegate
                          {
                              LogCtrl.WritelogDebug(LogMessage.LOGIN_IS_ENABLE + isEnabled);
                              IsEnabled = isEnabled;
                              Opacity = isEnabled ? 1D : 0.5D;
                          };
                Dispatcher.BeginInvoke(_ts);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Multi-language for login form
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // Returns whatever Utility.MultiLanguage reports; the constructor uses a false result
            // to skip all event wiring.
            return Utility.MultiLanguage(this);
        }

        /// <summary>
        /// After a logout, empties the fields and all stored user name and password settings.
        /// Otherwise it refills both fields and ticks the keep-login box only when RememberLogon is
        /// "1" and both saved values are non-empty; in every other case it restores just the user
        /// name.
        /// </summary>
        public void LoadEmailRemember()
        {
            try
            {
                if (m_AppSeting.StatusLogOut)
                {
                    txtEmail.Text = string.Empty;
                    txtPassword.Password = string.Empty;
                    IDS_LOGIN_KEEPLOGIN.IsChecked = false;
                    m_UserSetting.LogonUserName = string.Empty;
                    m_UserSetting.Islogged = 0;
                    m_UserSetting.UserName = string.Empty;
                    m_UserSetting.Password = string.Empty;
                    UserSettings.RememberPassword(string.Empty, string.Empty, false, Constant.CLICK_LOGIN);
                }
                else
                {
                    var _rememberLogon = m_UserSetting.RememberLogon;
                    if (_rememberLogon.Equals("1") && !string.IsNullOrEmpty(m_UserSetting.LogonUserName) && !string.IsNullOrEmpty(m_UserSetting.LogonPassword))
                    {
                        txtEmail.Text = m_UserSetting.LogonUserName;
                        txtPassword.Password = m_UserSetting.LogonPassword;
                        IDS_LOGIN_KEEPLOGIN.IsChecked = true;
                    }
                    else
                    {
                        txtEmail.Text = m_UserSetting.LogonUserName;
                    }
                }
            }
            catch (Exception ex)
            {
                // An error while loading settings unlocks the page so the user can still type
                // credentials.
                LockPage(true);
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Tries a silent login with the saved credentials. It needs RememberLogon "1" or
        /// StatusLoginSBM "OK", plus a non-empty saved name and password.
        /// </summary>
        public void AutoLogin()
        {
            ThreadStart _ts;
            Thread _td;
            try
            {
                var _rememberLogon = m_UserSetting.RememberLogon;
                if ((_rememberLogon.Equals("1") || Utility.StatusLoginSBM=="OK") && !string.IsNullOrEmpty(m_UserSetting.LogonUserName) && !string.IsNullOrEmpty(m_UserSetting.LogonPassword))
                {
                    // Trace: the first call with AppSettings.AutoLogin false and the gate true
                    // sets AutoLogin to true and starts the thread. A second call falls to the
                    // else-if, and m_LoginSucess stays false until Login_Complate's callback, so
                    // the page stays locked while that login runs.
                    if (!m_AppSeting.AutoLogin && m_isLoginAutoWithNoPrinterOrScan)
                    {
                        LogCtrl.WritelogDebug(LogMessage.LOGIN_START_AUTO_LOGIN);
                        m_AppSeting.AutoLogin = true;
                        LockPage(false);
                        m_LoginSucess = false;
                        m_WaitLogin = true;
                        _ts = delegate
                                  {
                                      Login_Start(m_UserSetting.LogonUserName, m_UserSetting.LogonPassword);
                                  };
                        _td = new Thread(_ts)
                                  {
                                      Name = Constant.THREAD_LOG_IN
                                  };
                        _td.SetApartmentState(ApartmentState.STA);
                        _td.Start();
                    }
                    else if (m_LoginSucess && m_isLoginAutoWithNoPrinterOrScan)
                    {
                        LockPage(true);
                    }
                }
                else
                {
                    if (m_LoginSucess && m_isLoginAutoWithNoPrinterOrScan)
                    {
                        LockPage(true);
                    }
                }
                // Checked after the branches above, so a "FALSE" status raises the skip path even
                // when a login thread was just started.
                if (Utility.StatusLoginSBM == "FALSE")
                {
                    if (ButtonSkipLoginClick != null)
                    {
                        ButtonSkipLoginClick();
                        onHiddenListCloud();
                    }
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }

        /// <summary>
        /// Checks run in this order: the trimmed email must match Constant.LOGIN_PATTERN
        /// (case-insensitive); the password must be non-empty, contain no Constant.SPACE and be
        /// ASCII; then both lengths must be within their limits. The email length is measured on
        /// the untrimmed text, so surrounding spaces count.
        /// </summary>
        private bool ValidateEmailAndPassword()
        {
            var _isEmail = System.Text.RegularExpressions.Regex.IsMatch(txtEmail.Text.Trim(), Constant.LOGIN_PATTERN, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            var _password = txtPassword.Password;

            if (!_isEmail || string.IsNullOrEmpty(_password) || _password.Contains(Constant.SPACE) || !Utility.IsASCII(_password))
            {
                return false;
            }
            if (txtEmail.Text.Length < Constant.LOGIN_EMAIL_MINLENGTH || txtEmail.Text.Length > Constant.LOGIN_EMAIL_MAXLENGTH)
            {
                return false;
            }
            if (_password.Length < Constant.LOGIN_PASSWORD_MINLENGTH || _password.Length > Constant.LOGIN_PASSWORD_MAXLENGTH)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Callers set txtError.Text first. This only marks both boxes red, shows the error grid
        /// and hides the autocomplete dropdown. Focus moves to the email box only when a field is
        /// empty.
        /// </summary>
        private void Error()
        {
            txtEmail.SetBorderBrush(new SolidColorBrush(System.Windows.Media.Colors.Red));
            txtPassword.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Red);
            if (string.IsNullOrEmpty(txtEmail.Text) || string.IsNullOrEmpty(txtPassword.Password))
            {
                txtEmail.FocusAC();
            }
            GridError.Visibility = Visibility.Visible;
            txtEmail.DropdownHide(false);
        }

        /// <summary>
        /// Runs on a worker thread. It first asks the server about the proxy without a window
        /// width. Any status other than RETURN_OK makes this thread wait while the UI thread
        /// handles it. The finally block then forwards the credentials to the login step.
        /// </summary>
        private void CheckBypassProxy(string user, string pass)
        {
            LogCtrl.WritelogInfo(LogMessage.LOGIN_START_CHECK_PROXY);
            // A width of 0 becomes 950; any non-zero width, such as 1200, is kept.
            m_MainInfo.widthWin = m_MainInfo.widthWin == 0 ? 950 : m_MainInfo.widthWin;
            var proxyFac = new ProxyFactory();
            var _status = proxyFac.CheckProxyFromServer(m_AppSeting.CYMEREL_Link);
            try
            {
                m_WaitLogin = true;
                if (eventLoginStatus != null)
                    eventLoginStatus(false);
                // Created signaled, so when the first check returns RETURN_OK nothing waits.
                var _eventWait = new ManualResetEvent(true);
                if (_status != TELRORIX.SERVERSTATUS.RETURN_OK)
                {
                    _eventWait.Reset();
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Only an authentication-required status gets a second check, made on the
                        // UI thread with the window width. Its result replaces _status, which the
                        // finally block tests.
                        if (_status == TELRORIX.SERVERSTATUS.RETURN_HTTP_PROXY_AUTHENTICATION_REQUIRED)
                        {
                            _status = proxyFac.CheckProxyFromServer(m_AppSeting.CYMEREL_Link, m_MainInfo.widthWin);
                        }
                        _eventWait.Set();
                    }));
                    // Blocks this worker thread until the queued callback calls Set. This is only
                    // possible because CheckBypassProxy is started on its own threads and never on
                    // the UI thread.
                    _eventWait.WaitOne();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                // While the final status still requires proxy authentication, proxy details are
                // not saved and the alert stays visible. The login is still started below.
                if (_status != TELRORIX.SERVERSTATUS.RETURN_HTTP_PROXY_AUTHENTICATION_REQUIRED)
                {
                    DocHubManagerCtrl.SaveProxyInfo(Proxy.Instance.UserName, Proxy.Instance.PassWord);
                    Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            SwitchPage.Current.mainPage.Dp_AlertProxy.Visibility = Visibility.Hidden;
                            EventReloadHeightContent();
                        }));
                }
                if (EventCheckProxyCompleted != null)
                {
                    EventCheckProxyCompleted(user, pass);
                }
            }
        }
       
        /// <summary>
        /// Raises the skip event and hides the cloud list only when someone subscribes to
        /// ButtonSkipLoginClick.
        /// </summary>
        private void EventSkipLogin(object sender, MouseButtonEventArgs e)
        {
            if (ButtonSkipLoginClick != null)
            {
                ButtonSkipLoginClick();
                onHiddenListCloud();
            }
        }
        #endregion

        #region Control event
        /// <summary>
        /// Also reached from the Enter-key handlers below. The page is locked before validation and
        /// unlocked again only on validation failure. On success the page stays locked until
        /// Login_Complate decides.
        /// </summary>
        private void IDS_LOGINCAPTION_Click(object sender, RoutedEventArgs e)
        {
            GridError.Visibility = Visibility.Hidden;
            m_IsLogin = false;
            LockPage(m_IsLogin);
            ThreadStart _ts;
            Thread _tCheckBypassProxy;
            try
            {
                if (!ValidateEmailAndPassword())
                {
                    txtError.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT);
                    Error();
                    m_IsLogin = true;
                    LockPage(m_IsLogin);
                    return;
                }
                // Read here on the UI thread because the worker thread started below may not touch
                // the controls.
                var _username = txtEmail.Text.Trim();
                var _password = txtPassword.Password;
                if (IDS_LOGIN_KEEPLOGIN.IsChecked == true && (bool)IDS_LOGIN_KEEPLOGIN.IsChecked == true)
                {
                    // Stored before the login starts; Login_Start reads RememberLogon afterwards
                    // to choose whether to remember the password.
                    m_UserSetting.RememberLogon = Constant.SETTING_VALUE_1;
                }
                else
                {
                    m_UserSetting.RememberLogon = Constant.SETTING_VALUE_0;
                }
                GridError.Visibility = Visibility.Hidden;
                txtEmail.SetBorderBrush(new SolidColorBrush());
                txtPassword.BorderBrush = new SolidColorBrush();
                _ts = delegate
                          {
                              CheckBypassProxy(_username, _password);
                          };
                _tCheckBypassProxy = new Thread(_ts)
                {
                    Name = "ThreadCheckBypassProxy"
                };
                _tCheckBypassProxy.SetApartmentState(ApartmentState.STA);
                _tCheckBypassProxy.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Same proxy-then-login chain as the button, with caller-supplied credentials. It does no
        /// validation, locking or error display.
        /// </summary>
        public  void RequestLogin(string userName, string pass, bool rememberLogon)
        {
            ThreadStart _ts;
            Thread _tCheckBypassProxy;
            try
            {
                var _username = userName;
                var _password = pass;
                if (rememberLogon)
                {
                    m_UserSetting.RememberLogon = Constant.SETTING_VALUE_1;
                }
                else
                {
                    m_UserSetting.RememberLogon = Constant.SETTING_VALUE_0;
                }
              
                _ts = delegate
                {
                    CheckBypassProxy(_username, _password);
                };
                _tCheckBypassProxy = new Thread(_ts)
                {
                    Name = "ThreadCheckBypassProxy"
                };
                _tCheckBypassProxy.SetApartmentState(ApartmentState.STA);
                _tCheckBypassProxy.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread and waits for the login call's int result. On 0 it records the
        /// login in settings and in the account list, refreshes the autocomplete list, stores the
        /// logon credentials and clears the scanner's pending data. On failure it shows a message
        /// box only for logins requested from the main page.
        /// </summary>
        private void Login_Start(string username, string password)
        {
            string _sbmLink;
            try
            {
                _sbmLink = m_AppSeting.CYMEREL_Link;
                if (eventLoginStatus != null)
                    eventLoginStatus(false);
                m_IsSuccessLogin = DocHubManagerCtrl.LoginAsync(username, password, _sbmLink);
                if (m_IsSuccessLogin == 0)
                {
                    m_AppSeting.StatusLogin = true;
                    m_UserSetting.Islogged = 1;
                    m_UserSetting.UserName = username;
                    m_UserSetting.Password = password;
                    SaveAccount(username,password);
                    // Invoke, not BeginInvoke, so the list is rebuilt from the account file
                    // SaveAccount just wrote before this thread moves on.
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        txtEmail.Clear();
                        AccountCYMEREL.Read();
                        var _cls_listAc = AccountCYMEREL.Instance;
                        foreach (Account _acc in _cls_listAc.listAccount)
                        {
                            txtEmail.AddItem(new AutoCompleteEntry(_acc.UserName));
                        }
                    }));
                    m_UserSetting.LogonUserName = username;
                    m_UserSetting.LogonPassword = password;
                    // Compared with the same constant the click handler and RequestLogin write, so
                    // it mirrors the keep-login choice made for this attempt.
                    if (m_UserSetting.RememberLogon.Equals(Constant.SETTING_VALUE_1))
                    {
                        SaveEmailPasswordSuccess(true);
                    }
                    else
                    {
                        SaveEmailPasswordSuccess(false);
                    }
                    AdjustScanner.ListFileData.ListData.Clear();
                }
                else if (Utility.isRequestLoginFromMain == true)
                {
                    Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            // Uses the same code grouping as Login_Complate: -2, -3 and 1 are
                            // network errors and everything else is wrong credentials.
                            if (m_IsSuccessLogin == -2 || m_IsSuccessLogin == -3 || m_IsSuccessLogin == 1)
                            {
                                MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_NETWORK_ERROR, m_MainInfo.widthWin);
                            }
                            else
                            {
                                MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, m_MainInfo.widthWin);
                            }
                        }));
                }


                // Login_Complate, subscribed in the constructor, queues the UI update that reads
                // m_IsSuccessLogin. The two status events are raised after it.
                LoginComplate();
                if (eventLoginStatus != null)
                    eventLoginStatus(true);
                if (EventCheckLoginSuccess != null)
                    EventCheckLoginSuccess(m_IsSuccessLogin);
            }
            catch (Exception ee)
            {
                // If the login call threw, m_IsSuccessLogin keeps its previous value. On a first
                // attempt that is -1, which Login_Complate shows as incorrect email or password.
                // EventCheckLoginSuccess is not raised on this path.
                LoginComplate();
                if (eventLoginStatus != null)
                    eventLoginStatus(true);

                LogCtrl.WritelogError(ee);
            }
        }
        /// <summary>
        /// Records the user name with an empty password and the current time. An existing entry
        /// with the same name (case-sensitive match) is removed and the new one is appended, so the
        /// latest login is last. An empty name returns before the file is read.
        /// </summary>
        private void SaveAccount(string username, string password)
        {
            var _account = new Account();
            _account.UserName = username;
            _account.Password = string.Empty;
            _account.Date = DateTime.Now;
            if (string.IsNullOrEmpty(username))
            {
                return;
            }
            AccountCYMEREL.Read();
            var _cls_listAc = AccountCYMEREL.Instance;
            var _tempAC = _cls_listAc.listAccount.FirstOrDefault(x => x.UserName.Equals(username));
            if (_tempAC == null)
            {
                _cls_listAc.listAccount.Add(_account);
            }
            else
            {
                _cls_listAc.listAccount.Remove(_tempAC);
                _cls_listAc.listAccount.Add(_account);
            }
            AccountCYMEREL.Write();
        }

        /// <summary>
        /// Errors are only logged, so a failure to remember the password does not undo a successful
        /// login.
        /// </summary>
        private void SaveEmailPasswordSuccess(bool remember)
        {
            try
            {
                UserSettings.RememberPassword(m_UserSetting.LogonUserName, m_UserSetting.LogonPassword, remember, Constant.CLICK_LOGIN);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

     
        /// <summary>
        /// Runs on its own thread after a successful login. Only when both a task ID and a save
        /// path are stored does it download the file. On RETURN_CODE it clears both and saves
        /// settings so the download is not repeated; on any other status it logs and keeps them for
        /// the next login.
        /// </summary>
        private void DownloadFileLocalOCR()
        {
            var _guid = UserSettings.Instance.LocalOCR.TaskID;
            var _pathSave = UserSettings.Instance.LocalOCR.Path;
            if (!string.IsNullOrEmpty(_guid) && !string.IsNullOrEmpty(_pathSave))
            {

                string _localPath = string.Empty;
                SAVE_SCAN_STATUS _status = DocHubManagerCtrl.DownloadFile(_guid, _pathSave, ref _localPath);
                if (_status == SAVE_SCAN_STATUS.RETURN_CODE)
                {
                    UserSettings.Instance.LocalOCR.Path = string.Empty;
                    UserSettings.Instance.LocalOCR.TaskID = string.Empty;
                    UserSettings.SaveXMLFile(false);
                }
                else
                {
                    LogCtrl.WritelogError(LogMessage.LOGIN_DOWNLOAD_FAIL);
                }
            }
        }

        /// <summary>
        /// fire event login complate
        /// </summary>
        private void Login_Complate()
        {
            // The whole body runs on the UI thread because LoginComplate is raised from the login
            // worker thread.
            Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    m_LoginSucess = true;
                    if (m_IsSuccessLogin == 0)
                    {
                        var _tDownloadFile = new Thread(DownloadFileLocalOCR)
                            {
                                Name = Constant.THREAD_DONWLOAD_OCR
                            };
                        _tDownloadFile.Start();
                        if (ButtonLoginClick != null)
                        {
                            ButtonLoginClick();
                        }
                        // After a successful login the page is left locked, since ButtonLoginClick
                        // subscribers move on from it.
                        m_IsLogin = false;
                        LockPage(m_IsLogin);
                    }
                    else if (m_IsSuccessLogin == -2 || m_IsSuccessLogin == -3 || m_IsSuccessLogin == 1)
                    {
                        txtError.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGIN_NETWORK_ERROR);
                        Error();
                        m_IsLogin = true;
                        LockPage(m_IsLogin);
                    }
                    else
                    {
                        txtError.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT);
                        Error();
                        m_IsLogin = true;
                        LockPage(m_IsLogin);
                    }
                }));
        }
        #endregion

        #region Event control

        /// <summary>
        /// Reset background textbox when text changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
             // The error text is cleared through a queued callback, while the error grid and
             // borders are reset at once. An empty box leaves any error showing.
             ThreadStart _ts;
            if (!string.IsNullOrEmpty(txtEmail.Text))
            {
                _ts = delegate
                          {
                              txtError.Text = string.Empty;
                          };
                Dispatcher.BeginInvoke(_ts);
                GridError.Visibility = Visibility.Hidden;
                txtEmail.SetBorderBrush(new SolidColorBrush());
                txtPassword.BorderBrush = new SolidColorBrush();
            }
        }

        /// <summary>
        /// Reset background textbox when text changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPassword_TextChanged(object sender, RoutedEventArgs e)
        {
            ThreadStart _ts;
            // Same reset as the email box, triggered only while the password is non-empty.
            if (txtPassword.Password != string.Empty)
            {
                _ts = delegate
                          {
                              txtError.Text = string.Empty;
                          };
                Dispatcher.BeginInvoke(_ts);
                GridError.Visibility = Visibility.Hidden;
                txtEmail.SetBorderBrush(new SolidColorBrush());
                txtPassword.BorderBrush = new SolidColorBrush();
            }
        }

        private void hplForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The CYMEREL_LINK_PARAM placeholder is replaced with "0" first; string.Format
                // then puts CYMEREL_Link into the template's {0} slot. A template without a valid
                // format string throws and is only logged.
                var _linkForgotPassword = m_AppSeting.CYMEREL_Link_ForgotPass.Replace(Constant.CYMEREL_LINK_PARAM, "0");
                _linkForgotPassword = string.Format(_linkForgotPassword, m_AppSeting.CYMEREL_Link);
                Process.Start(_linkForgotPassword);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void hplCreateAccount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Built the same way as the forgot-password link, from the sign-up template.
                var _linkCreateAccount = m_AppSeting.CYMEREL_Link_SignUp.Replace(Constant.CYMEREL_LINK_PARAM, "0");
                _linkCreateAccount = string.Format(_linkCreateAccount, m_AppSeting.CYMEREL_Link);
                Process.Start(_linkCreateAccount);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Enter in any of the three inputs runs the same handler as the login button, with the key
        /// event passed as the routed event.
        /// </summary>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                IDS_LOGINCAPTION_Click(sender, e);
            }
        }

        private void txtEmail_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                IDS_LOGINCAPTION_Click(sender, e);
            }
        }

        private void chkRememberPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                IDS_LOGINCAPTION_Click(sender, e);
            }
        }

        private void IDS_LOGIN_KEEPLOGIN_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saved as soon as the box is toggled. The login click writes it again from the
                // same box before logging in.
                m_UserSetting.RememberLogon = IDS_LOGIN_KEEPLOGIN.IsChecked == true ? "1" : "0";
            }
            catch (Exception ex)
            {
              LogCtrl.WritelogError(ex);
            }
        }
        #endregion

        private void Tbl_Learnmore(object sender, MouseButtonEventArgs e)
        {
            OpenURL();
        }
        /// <summary>
        /// Opens the second entry of LinkSupports (index 1). A missing entry throws, is logged and
        /// gives false, which Tbl_Learnmore ignores.
        /// </summary>
        private bool OpenURL()
        {
            try
            {
                var _urlSupport = m_AppSeting.LinkSupports[1];
                LogCtrl.WritelogInfo(LogMessage.LOGIN_LINK_SUPPORT + _urlSupport);
                Process.Start(_urlSupport);
                  return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        private void txtEmail_LostFocus(object sender, RoutedEventArgs e)
        {
            // On leaving the box, the red border is kept only while the control itself reports an
            // error.
            if (txtEmail.isError)
                txtEmail.SetBorderBrush(new SolidColorBrush(Colors.Red));
            else
                txtEmail.SetBorderBrush(new SolidColorBrush());
        }

        private void txtEmail_GotFocus(object sender, RoutedEventArgs e)
        {
            txtEmail.FocusAC();
            return;
        }

        private void LoadSkipThisStep()
        {
            try
            {
                // Splits one localized string on '|' into the sign-up, "or" and skip runs. For
                // "A|B|C" the runs get A, B and C; pieces beyond three are ignored, and fewer than
                // three leaves all runs unchanged.
                var _splitText = LocalizeHelper.Content(Constant.IDS_LOGIN_SIGNUP_SKIP).Split('|');
                if (_splitText.Count() >= 3)
                {
                    run_Signup.Text = Convert.ToString(_splitText[0]);
                    run_or.Text = Convert.ToString(_splitText[1]);
                    run_Skipstep.Text = Convert.ToString(_splitText[2]);
                } 
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
