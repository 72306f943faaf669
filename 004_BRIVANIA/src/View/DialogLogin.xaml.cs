/*
 * Implements a WPF login control. The constructor localizes the control and prefills credentials
 * either from saved settings or from a running RENVELIN session. Clicking OK, or pressing Return
 * in the email box, validates the input and runs Login_Start on a named STA thread. Login_Start
 * stores the login result code in m_IsSuccessLogin, saves the account on success, and raises
 * LoginComplete, whose handler marshals back to the dispatcher to close the host window or show an
 * error. m_IsSuccessLogin is the state shared between the worker thread and that handler, so it
 * must be set before the event fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BRIVANIA.Common;
using BRIVANIA.Controller.DocHubManager;
using BRIVANIA.Entity;
using System.Threading;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Linq;

namespace BRIVANIA.View
{
    /// <summary>
    /// Interaction logic for DialogLogin.xaml
    /// </summary>
    public partial class DialogLogin : UserControl
    {
        /// <summary>
        /// Takes no arguments: the outcome of a login is read from m_IsSuccessLogin, not passed
        /// through the event.
        /// </summary>
        public delegate void EventCompleteLogin();

        /// <summary>
        /// Raised from Login_Start on the worker thread, both after a normal finish and after any
        /// exception, so the page is always re-enabled.
        /// </summary>
        public event EventCompleteLogin LoginComplete;

        private static DataCommon dataCommon = DataCommon.CreateInstance();

        /// <summary>
        /// Set to true only in the success branch of Login_Complete, just before the host window
        /// closes; callers read it afterwards.
        /// </summary>
        public bool Result = false;

        /// <summary>
        /// Host window that Login_Complete closes when the login succeeds.
        /// </summary>
        public Window _window;

        /// <summary>
        /// Result code of the last login attempt, starting at -1. 0 means success; -2, -3 and 1
        /// show the network error; any other value shows the incorrect email or password message.
        /// If LoginAsync throws, the field keeps its previous value.
        /// </summary>
        private int m_IsSuccessLogin = -1;

        //Read All USersetting
        private readonly UserSettings m_UserSetting = UserSettings.Instance;

        /// <summary>
        /// Checked before most steps; ThrowIfCancellationRequested raises
        /// OperationCanceledException once cancellation is requested.
        /// </summary>
        private CancellationToken m_token;
        private InitSetting m_initSetting = new InitSetting();
        private readonly AppSettings m_AppSeting = AppSettings.CreateInstance();
        /// <summary>
        /// Throws OperationCanceledException at any checkpoint where the token is already
        /// cancelled, leaving the control only partly set up.
        /// </summary>
        public DialogLogin(Window window, CancellationToken token)
        {
            m_token = token;
            _window = window;
            if (token.IsCancellationRequested)
            {
                token.ThrowIfCancellationRequested();
            }
            InitializeComponent();
            // Subscribed once per instance, so LoginComplete is never null when Login_Start raises
            // it without a check.
            LoginComplete += new EventCompleteLogin(Login_Complete);
            // When Initialize fails, nothing is prefilled. ShowLearnMore still runs.
            if (Initialize())
            {
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                // InitUserSettings runs before the singleton is fetched again, so the reads below
                // see whatever state it leaves in UserSettings.Instance.
                m_initSetting.InitUserSettings();
                m_UserSetting = UserSettings.Instance;
                // RememberLogon is a string flag, "1" or "0"; it must not be null here, because
                // Equals is called on it.
                string str = m_UserSetting.RememberLogon;

                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }

                // A remembered login is prefilled only when RememberLogon is "1" and both the
                // stored name and password are non-empty. Otherwise, the account of a running RENVELIN
                // is used if it reports Islogged == 1.
                if (str.Equals("1") && !string.IsNullOrEmpty(m_UserSetting.LogonUserName) && !string.IsNullOrEmpty(m_UserSetting.LogonPassword))
                {
                    txtEmail.Text = m_UserSetting.LogonUserName;
                    txtPassword.Password = m_UserSetting.LogonPassword;
                    IDS_LOGIN_KEEPLOGIN.IsChecked = true;
                    if (token.IsCancellationRequested)
                    {
                        token.ThrowIfCancellationRequested();
                    }
                }
                else if (Utility.IsRENVELINRunning())
                {
                    LogCtrl.WritelogInfo(string.Format("DialogLogin.xaml/DialogLogin/IsRENVELINRunning {0}", "true"));
                    // Only Islogged == 1 triggers the prefill; the text boxes stay empty for any
                    // other value.
                    if (m_UserSetting.Islogged == 1)
                    {
                        LogCtrl.WritelogInfo("DialogLogin.xaml/DialogLogin/RENVELIN is logged. Using account renvelin is logged");
                        txtEmail.Text = m_UserSetting.UserName;
                        txtPassword.Password = m_UserSetting.Password;
                    }
                }
            }
            ShowLearnMore();
        }

        /// <summary>
        /// Each localized string holds two parts joined by '|'. For example, "A|B" puts "A" in the
        /// first run and "B" in the second. With fewer than two parts the runs keep their XAML
        /// text, and any parts after the second are ignored.
        /// </summary>
        private void ShowLearnMore()
        {
            try
            {
                string str = LocalizeHelper.Content(LocalizeID.IDS_LEAR_MORE);
                string[] arrayStr = str.Split(new char[] { '|' });

                String strsignup = LocalizeHelper.Content(LocalizeID.IDS_LOGIN_SIGNUP);
                String[] strsignupArray = strsignup.Split(new char[] { '|' });

                if (arrayStr.Length > 1)
                {
                    run_learnMore.Text = arrayStr[0];
                    run_AboutDDH.Text = arrayStr[1];
                }

                if (strsignupArray.Length > 1)
                {
                    run_donthaveAccount.Text = strsignupArray[0];
                    run_Signup.Text = strsignupArray[1];
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Called on the login thread, so all UI work is posted to the dispatcher. In every branch
        /// LockPage(true) re-enables the control that Login_Start disabled.
        /// </summary>
        private void Login_Complete()
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            if (m_IsSuccessLogin == 0)
                            {
                                this.LockPage(true);
                                this.Result = true;
                                _window.Close();
                            }
                            else if (m_IsSuccessLogin == -2 ||
                                     m_IsSuccessLogin == -3 ||
                                     m_IsSuccessLogin == 1)
                            {
                                // Codes -2, -3 and 1 share the network error text.
                                tbl_error.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGIN_NETWORK_ERROR);
                                this.Error();
                                this.LockPage(true);
                            }
                            else
                            {
                                // Any other non-zero code, including the initial -1, is reported
                                // as wrong credentials.
                                tbl_error.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT);
                                this.Error();
                                this.LockPage(true);
                            }
                        }));
        }

        /// <summary>
        /// Returns whatever Utility.MultiLanguage reports for this control; the constructor skips
        /// all prefilling when it returns false.
        /// </summary>
        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }

        /// <summary>
        /// Runs on the thread started by IDS_OK_Click. Every path ends in LoginComplete, either
        /// through the final call or through the catch, so the outcome always reaches the UI.
        /// </summary>
        private void Login_Start(string username, string password, CancellationToken token)
        {
            try
            {
                LogCtrl.WritelogInfo("DialogLogin/IDS_OK_Click/Login_Start Start");
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                // Disables the whole control until Login_Complete re-enables it; the change is
                // posted to the dispatcher, so it takes effect asynchronously.
                LockPage(false);

                string cymerel_Link = m_AppSeting.CYMEREL_Link;
                // The account name is recorded in SBMData before the attempt, whatever its result.
                SBMData.CymerelAccountName = username;
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                // The return value is used directly as the result code, so this thread waits here
                // until the call returns.
                m_IsSuccessLogin = DocHubManagerCtrl.LoginAsync(username, password, cymerel_Link, token);
                if (m_IsSuccessLogin == 0)
                {
                    m_UserSetting.LogonUserName = username;
                    m_UserSetting.LogonPassword = password;
                    // Only the user name reaches the account list; SaveAccount stores an empty
                    // password.
                    SaveAccount(username, password);
                    // txtEmail belongs to the UI thread and this method runs on a separate STA
                    // thread, so the account list is refilled through the dispatcher.
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        txtEmail.Clear();
                        AccountCYMEREL.Read();
                        foreach (Account item in AccountCYMEREL.Instance.listAccount)
                        {
                            txtEmail.AddItem(new AutoCompleteEntry(item.UserName, null));
                        }
                    }));

                    // The remember flag comes from RememberLogon, which IDS_OK_Click or the
                    // checkbox handler set from the checkbox.
                    SaveEmailPasswordSuccess(m_UserSetting.RememberLogon.Equals("1"));
                }
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                LoginComplete();
            }
            catch (Exception)
            {
                // Also reached on cancellation, since OperationCanceledException is caught here;
                // m_IsSuccessLogin then decides which message appears.
                LoginComplete();
            }
        }

        /// <summary>
        /// Saves the LogonUserName and LogonPassword stored by Login_Start; any exception is logged
        /// and the login result stays unchanged.
        /// </summary>
        private void SaveEmailPasswordSuccess(bool remember)
        {
            try
            {
                LogCtrl.WritelogInfo("DialogLogin/SaveEmailPasswordSuccess/remember: " + remember.ToString());
                UserSettings.RememberPassword(m_UserSetting.LogonUserName, m_UserSetting.LogonPassword, remember);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Also invoked from txtEmail_KeyDown_1 when Return is pressed. Failed validation shows the
        /// error without disabling the page or starting a thread.
        /// </summary>
        private void IDS_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LogCtrl.WritelogInfo("DialogLogin/IDS_OK_Click/Click Start");
                if (m_token.IsCancellationRequested)
                {
                    m_token.ThrowIfCancellationRequested();
                }
                tbl_error.Visibility = Visibility.Hidden;
                txtPassword.BorderBrush = new SolidColorBrush();
                if (m_token.IsCancellationRequested)
                {
                    m_token.ThrowIfCancellationRequested();
                }
                if (!ValidateEmailAndPassword())
                {
                    tbl_error.Text = LocalizeHelper.Content(LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT);
                    Error();
                    return;
                }
                if (m_token.IsCancellationRequested)
                {
                    m_token.ThrowIfCancellationRequested();
                }
                // Values are read here on the UI thread, because the worker thread must not touch
                // WPF controls. The email is trimmed, while the password is used exactly as typed.
                String username = txtEmail.Text.Trim(), password = txtPassword.Password;
                // Set before the thread starts, so Login_Start reads the checkbox state current at
                // the time of the click.
                m_UserSetting.RememberLogon = IDS_LOGIN_KEEPLOGIN.IsChecked == true ? "1" : "0";

                LogCtrl.WritelogInfo("DialogLogin/IDS_OK_Click/RememberLogon: " + m_UserSetting.RememberLogon);

                ThreadStart ts = new ThreadStart(delegate { Login_Start(username, password, m_token); });
                Thread thread = new Thread(ts) { Name = Constants.ThreadLogin };
                // The login thread is given a single-threaded apartment before Start, because the
                // state cannot be changed once the thread runs.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                if (m_token.IsCancellationRequested)
                {
                    m_token.ThrowIfCancellationRequested();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Marks the password box red, shows tbl_error, and moves focus to the email box only when
        /// either field is empty.
        /// </summary>
        private void Error()
        {
            txtPassword.BorderBrush = new SolidColorBrush(Colors.Red);

            if (string.IsNullOrEmpty(txtEmail.Text) || string.IsNullOrEmpty(txtPassword.Password))
            {
                txtEmail.Focus();
            }
            tbl_error.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The regex tests the trimmed email, while the length bounds apply to the untrimmed text.
        /// The password must be non-empty, contain no Constants.SPACE, pass Utility.IsASCII, and
        /// have a length within the inclusive min and max bounds.
        /// </summary>
        private bool ValidateEmailAndPassword()
        {
            bool isMatch = Regex.IsMatch(txtEmail.Text.Trim(), Constants.LOGIN_PATTERN, RegexOptions.IgnoreCase);
            string password = txtPassword.Password;
            if (!isMatch || string.IsNullOrEmpty(password) || password.Contains(Constants.SPACE) || !Utility.IsASCII(password))
            {
                return false;
            }
            if (txtEmail.Text.Length < Constants.LOGIN_EMAIL_MINLENGTH || txtEmail.Text.Length > Constants.LOGIN_EMAIL_MAXLENGTH)
            {
                return false;
            }
            if (password.Length < Constants.LOGIN_PASSWORD_MINLENGTH || password.Length > Constants.LOGIN_PASSWORD_MAXLENGTH)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps RememberLogon in step with the checkbox as soon as it is clicked, not only when OK
        /// is pressed.
        /// </summary>
        private void IDS_LOGIN_KEEPLOGIN_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                m_UserSetting.RememberLogon = IDS_LOGIN_KEEPLOGIN.IsChecked == true ? "1" : "0";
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
                // CYMEREL_LINK_PARAM is replaced with "0", and then {0} in the template is filled with
                // CYMEREL_Link.
                String signUpUrl = m_AppSeting.CYMEREL_Link_SignUp.Replace(Constants.CYMEREL_LINK_PARAM, "0");
                signUpUrl = string.Format(signUpUrl, m_AppSeting.CYMEREL_Link);
                // Process.Start passes the URL to the shell; any failure, including a malformed
                // template in string.Format, is caught and logged.
                Process.Start(signUpUrl);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void hplForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Built the same way as the sign-up URL, from the forgot-password template.
                String forgotPasswordUrl = m_AppSeting.CYMEREL_Link_ForgotPass.Replace(Constants.CYMEREL_LINK_PARAM, "0");
                forgotPasswordUrl = string.Format(forgotPasswordUrl, m_AppSeting.CYMEREL_Link);
                Process.Start(forgotPasswordUrl);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// The argument is the enabled state, so true enables the control. The change is posted to
        /// the dispatcher, so it can be called from the login thread.
        /// </summary>
        public void LockPage(bool isEnabled)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        this.IsEnabled = isEnabled;
                    }), null);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void tbl_learnMore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Uses the second entry of LinkSupports; if the list is too short, the exception
                // is caught and logged.
                string urlAboutDDH = m_AppSeting.LinkSupports[1];
                Process.Start(urlAboutDDH);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Any non-empty email clears the error text and resets both borders; tbl_error keeps its
        /// visibility.
        /// </summary>
        private void txtEmail_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtEmail.Text))
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                {
                    tbl_error.Text = string.Empty;
                }));

                txtEmail.SetBorderBrush(new SolidColorBrush());

                txtPassword.BorderBrush = new SolidColorBrush();
            }
        }

        private void txtEmail_KeyDown_1(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.IDS_OK_Click(sender, e);
            }
        }

        /// <summary>
        /// isError is read from the autocomplete control to decide whether the red border stays
        /// after focus leaves.
        /// </summary>
        private void txtEmail_LostFocus_1(object sender, RoutedEventArgs e)
        {
            if(txtEmail.isError)
                txtEmail.SetBorderBrush(new SolidColorBrush(Colors.Red));
            else
                txtEmail.SetBorderBrush(new SolidColorBrush());
        }

        private void txtEmail_GotFocus_1(object sender, RoutedEventArgs e)
        {
            txtEmail.FocusAC();
        }

        /// <summary>
        /// Same reset as the email handler, triggered by any non-empty password.
        /// </summary>
        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (txtPassword.Password != string.Empty)
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                {
                    tbl_error.Text = string.Empty;
                }));

                txtEmail.SetBorderBrush(new SolidColorBrush());

                txtPassword.BorderBrush = new SolidColorBrush();
            }
        }

        /// <summary>
        /// Fills the autocomplete suggestions from the stored account list each time the control
        /// loads.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AccountCYMEREL.Read();
            AccountCYMEREL accounts = AccountCYMEREL.Instance;
            txtEmail.Clear();
            foreach (Account item in accounts.listAccount)
            {
                txtEmail.AddItem(new AutoCompleteEntry(item.UserName, null));
            }
        }

        /// <summary>
        /// Moves or adds the user name at the end of the stored list, with the current time. For
        /// example, [a, b] becomes [b, a] after logging in as a. Names are compared
        /// case-sensitively, and an empty name returns before the file is read.
        /// </summary>
        private void SaveAccount(string username, string password)
        {
            Account account = new Account();
            account.UserName = username;
            account.Password = string.Empty;
            account.Date = DateTime.Now;

            if (string.IsNullOrEmpty(username))
                return;

            AccountCYMEREL.Read();
            AccountCYMEREL accounts = AccountCYMEREL.Instance;
            Account acc = accounts.listAccount.FirstOrDefault(x => x.UserName.Equals(username));
            if (acc == null)
                accounts.listAccount.Add(account);
            else
            {
                accounts.listAccount.Remove(acc);
                accounts.listAccount.Add(account);
            }

            AccountCYMEREL.Write();
        }
    }
}
