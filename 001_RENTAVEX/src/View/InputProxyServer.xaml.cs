/*
 * Asks the user for proxy credentials and uses ProxyFactory to decide whether a server is reached
 * directly, through the proxy with stored credentials, or only after prompting. InputProxyServer
 * writes the typed name, password and remember flag into the shared TELRORIX.Entity.Proxy
 * singleton and records OK or Cancel in MessageResult, which ProxyFactory reads once ShowDialog
 * returns. The static ShowOrHIdeOverlayUI event is raised with true when a dialog is built and
 * with false when it ends. The interactive check calls itself again each time the proxy answers
 * PROXY_1407.
 */
namespace RENTAVEX.View
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using RENTAVEX.Common;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Net.NetworkInformation;
    using System.Windows.Threading;
    using System.Windows.Forms;
    using System.Resources;
    using MessageResult = RENTAVEX.Common.MessageUtils.MessageResult;
    using MessageType = RENTAVEX.Common.MessageUtils.MessageType;
    using TELRORIX;
    using TELRORIX.Common;
    using TELRORIX.Entity;

    /// <summary>
    /// Interaction logic for InputProxyServer.xaml
    /// </summary>
    public partial class InputProxyServer : MahApps.Metro.Controls.MetroWindow
    {
        public delegate void ShowOverlay(bool show);

        /// <summary>
        /// Static, so a single list of subscribers serves every InputProxyServer instance.
        /// </summary>
        public static event ShowOverlay ShowOrHIdeOverlayUI;

        public MessageResult MessageResult { get; set; }
        public MessageType MessageType { get; set; }

        public void SetHeaderInputProxy()
        {
            IDS_PROXY_SERVER_HEADER.Text = LocalizeHelper.Content("IDS_PROXY_SERVER_HEADER");//"PROXY SERVER";
        }

        public void ShowRetryAgain()
        {
            IMG_ERROR.Visibility = Visibility.Visible;
            IDS_PROXY_SERVER_ERROR.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Process-wide singleton: OKClick writes into it and ProxyFactory reads Proxy.Instance
        /// directly, so both work with the same credentials.
        /// </summary>
        TELRORIX.Entity.Proxy m_proxy = TELRORIX.Entity.Proxy.Instance;

        #region Contructor
        public InputProxyServer(double width, bool isShowCenter = false)
        {
            try
            {
                InitializeComponent();
                // If localization fails the constructor returns here, so the Loaded focus handler,
                // the width, the overlay event and the disabled OK button are all skipped.
                if (!Initialize())
                {
                    LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                    return;
                }
                if (isShowCenter)
                {
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                }
                else
                {
                    Owner = SwitchPage.Current.mainWindow;
                }
                this.Loaded += Focus_ID;
                // Four units under the caller's width, so 800 gives 796.
                this.Width = width - 4;
                if (ShowOrHIdeOverlayUI != null)
                {
                    ShowOrHIdeOverlayUI(true);
                }
                IMG_ERROR.Visibility = Visibility.Collapsed;
                IDS_PROXY_SERVER_ERROR.Visibility = Visibility.Collapsed;
                // OK starts disabled, and IsEnableBtnOKProxy enables it once both fields have
                // content.
                btnLeft.IsEnabled = false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }
        #endregion
        /// <summary>
        /// Each flag records whether its field is non-empty, and OK is enabled only when both are
        /// true.
        /// </summary>
        private bool m_isIDTextFW = false;
        private bool m_isPassTextSW = false;

        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }

        private void Focus_ID(object sender, RoutedEventArgs e)
        {
            txt_Name.Focus();
        }

        private void txt_Name_TextChanged_1(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // The length is checked without trimming, so a name made only of spaces counts as
            // filled here, but the Enter key path trims it and will not submit.
            if (txt_Name.Text.Length > 0)
            {
                m_isIDTextFW = true;
            }
            else
            {
                m_isIDTextFW = false;
            }
            IsEnableBtnOKProxy();
        }

        private void pwd_PassCode_PasswordChanged_1(object sender, RoutedEventArgs e)
        {
            if (pwd_PassCode.Password.Length>0)
            {
                m_isPassTextSW = true;
            }
            else
            {
                m_isPassTextSW = false;
            }
            IsEnableBtnOKProxy();
        }

        private void IsEnableBtnOKProxy()
        {
            try
            {
                // With name "a" and an empty password OK stays disabled, and typing one password
                // character makes both flags true and enables it; the change is queued with
                // BeginInvoke.
                if (m_isIDTextFW && m_isPassTextSW)
                {                    
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        btnLeft.IsEnabled = true;
                    }));
                }
                else
                {                
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        btnLeft.IsEnabled = false;
                    }));
                }
            }
            catch (Exception exe)
            {
                LogCtrl.WritelogError(exe);
            }
            
        }

        private void btnRight_Click_1(object sender, RoutedEventArgs e)
        {
            CancelClick();
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            OKClick();
        }

        private void MetroWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CancelClick();
            }
            if (e.Key == Key.Enter && !string.IsNullOrEmpty(txt_Name.Text.Trim()) && !string.IsNullOrEmpty(pwd_PassCode.Password))
            {
                OKClick();
            }
            // Alt+F4 arrives as Key.System with SystemKey F4 and is marked handled, which leaves
            // OK and Cancel as the ways out that set MessageResult and hide the overlay.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }

        private void OKClick()
        {
            try
            {
                m_proxy.UserName = txt_Name.Text;
                m_proxy.PassWord = pwd_PassCode.Password;

                // IsChecked is a nullable bool, so an unchecked box and an indeterminate one both
                // store "0".
                m_proxy.ProxyRemember = (IDS_LOGIN_KEEPLOGIN.IsChecked == true) ? "1" : "0";
                MessageResult = RENTAVEX.Common.MessageUtils.MessageResult.OK;
                if (ShowOrHIdeOverlayUI != null)
                {
                    ShowOrHIdeOverlayUI(false);
                }
                // Invoke runs Close on the window's dispatcher and waits for it, so ShowDialog in
                // ProxyFactory returns with MessageResult already set.
                this.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(this.Close));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        private void CancelClick()
        {
            try
            {
                // Cancel leaves the Proxy singleton untouched, so any credentials it already held
                // stay in place.
                MessageResult = RENTAVEX.Common.MessageUtils.MessageResult.Cancel;
                if (ShowOrHIdeOverlayUI != null)
                {
                    ShowOrHIdeOverlayUI(false);
                }
                this.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(this.Close));
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }

    /// <summary>
    /// A single factory instance carries m_ShowFirstServer through the recursive calls of the
    /// interactive CheckProxyFromServer.
    /// </summary>
    public class ProxyFactory
    {
        private TELRORIX.ProxyEx.ProxyUtility proxyUtlity = new TELRORIX.ProxyEx.ProxyUtility();
        /// <summary>
        /// Set true after the user submits credentials. When the prompt appears again after a
        /// PROXY_1407 reply, a network error message is shown first and the flag is reset, so the
        /// message appears once for each failed attempt.
        /// </summary>
        private bool m_ShowFirstServer = false;
        #region Proxy
        /// <summary>
        /// Creates a new ProxyServer on each call; a true result means the URL is bypassed and
        /// needs no proxy check.
        /// </summary>
        private bool CheckByPassedProxyFromServer(string Url)
        {
            TELRORIX.ProxyEx.IProxy proxyByPassed = new TELRORIX.ProxyEx.ProxyServer();
            return proxyByPassed.CheckBypassedProxy(Url);
        }

        /// <summary>
        /// Checks the CYMEREL address first. Only when it answers PROXY_1407 is that status returned
        /// with requestFromCYMEREL left true; any other result clears the flag and checks the main
        /// server instead.
        /// </summary>
        public TELRORIX.SERVERSTATUS CheckByPassedProxy(string UrlServer, string UrlCYMEREL)
        {
            TELRORIX.SERVERSTATUS status = CheckProxyFromServer(UrlCYMEREL);
            Utility.requestFromCYMEREL = true;
            if (status != TELRORIX.SERVERSTATUS.SERVERSTATUS_PROXY_1407)
            {
                Utility.requestFromCYMEREL = false;
                status = CheckProxyFromServer(UrlServer);
                return status;
            }
            return status;
        }
        /// <summary>
        /// Check that never prompts: it returns BYPASSED for a bypassed URL, otherwise loads stored
        /// credentials through ReadProxy without checking its result and returns whatever
        /// CheckProxy reports.
        /// </summary>
        public TELRORIX.SERVERSTATUS CheckProxyFromServer(string Url)
        {
            TELRORIX.SERVERSTATUS status = TELRORIX.SERVERSTATUS.SERVERSTATUS_OK;
            if (CheckByPassedProxyFromServer(Url))
            {
                return status = TELRORIX.SERVERSTATUS.SERVERSTATUS_BYPASSED;
            }
            //Using credential from Window Credential manager
            this.ReadProxy();
            TELRORIX.ProxyEx.IProxy proxyserver = new TELRORIX.ProxyEx.ProxyServer();
            //Check proxy connect server
            status = proxyserver.CheckProxy(Url);

            return status;
        }
        /// <summary>
        /// Interactive check. The initial PROXY_1407 is returned when the user cancels the prompt.
        /// Example: stored credentials exist but the proxy answers 1407, so DeleteProxy runs and
        /// the method calls itself again; there it prompts if name and password are empty, and an
        /// accepted entry with the network up is saved and its status returned.
        /// </summary>
        public TELRORIX.SERVERSTATUS CheckProxyFromServer(string Url, double width)
        {
            TELRORIX.SERVERSTATUS status = TELRORIX.SERVERSTATUS.SERVERSTATUS_PROXY_1407;
            if (CheckByPassedProxyFromServer(Url))
            {
                return status = TELRORIX.SERVERSTATUS.SERVERSTATUS_BYPASSED;
            }

            //Using credential from Window Credential manager
            this.ReadProxy();

            // The dialog opens only when name and password are both empty; if either one is set,
            // the stored values are tried as they are.
            TELRORIX.ProxyEx.IProxy proxyserver = new TELRORIX.ProxyEx.ProxyServer();
            //Check proxy connect server
            if (string.IsNullOrEmpty(TELRORIX.Entity.Proxy.Instance.UserName) && string.IsNullOrEmpty(TELRORIX.Entity.Proxy.Instance.PassWord))
            {
                //Show user interface input username and password 
                if (m_ShowFirstServer)
                {
                    //Show Message Firt, after that show login form
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, null, LocalizeID.IDS_LOGIN_NETWORK_ERROR, width);
                    m_ShowFirstServer = false;
                }
                var ifrmProxy = new InputProxyServer(width);
                ifrmProxy.SetHeaderInputProxy();
                ifrmProxy.ShowDialog();

                // A cancelled prompt skips this block and returns PROXY_1407.
                if (ifrmProxy.MessageResult == MessageResult.OK)
                {
                    m_ShowFirstServer = true;
                    status = proxyserver.CheckProxy(Url);

                    if (status == TELRORIX.SERVERSTATUS.SERVERSTATUS_PROXY_1407)
                    {
                        // Rejected entries are cleared from the singleton before the recursive
                        // call, and m_ShowFirstServer is now true, so the retry shows the network
                        // error message before prompting again.
                        TELRORIX.Entity.Proxy.Instance.UserName = string.Empty;
                        TELRORIX.Entity.Proxy.Instance.PassWord = string.Empty;
                        status = CheckProxyFromServer(Url, width);
                    }
                    else
                    {
                        // Any status other than PROXY_1407 reaches this point; if no network is
                        // available the user is told and SERVER_NOT_AVAIABLE is returned without
                        // saving.
                        if (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, null, LocalizeID.IDS_LOGIN_NETWORK_ERROR, width);
                            return TELRORIX.SERVERSTATUS.SERVERSTATUS_SERVER_NOT_AVAIABLE;
                        }

                        SaveProxyToCredential();
                    }

                }
            }
            else // If Credential is exist
            {
                //Check connect to server
                status = proxyserver.CheckProxy(Url);
                if (status == TELRORIX.SERVERSTATUS.SERVERSTATUS_PROXY_1407)
                {
                    // The stored credentials were rejected, so they are deleted and the whole
                    // check starts again from the bypass test.
                    DeleteProxy();
                    status = CheckProxyFromServer(Url, width);
                }
                else
                {
                    if (!NetworkInterface.GetIsNetworkAvailable())
                    {
                        MessageUtils.ShowMessage(MessageUtils.MessageType.OK, null, LocalizeID.IDS_LOGIN_NETWORK_ERROR, width);
                        return TELRORIX.SERVERSTATUS.SERVERSTATUS_SERVER_NOT_AVAIABLE;
                    }

                    SaveProxyToCredential();
                }
            }
            return status;
        }
        /// <summary>
        /// ReadProxy, DeleteProxy and SaveProxyToCredential pass straight through to the
        /// ProxyUtility instance held by this factory.
        /// </summary>
        public bool ReadProxy()
        {
            return proxyUtlity.ReadProxy();
        }

        public bool DeleteProxy()
        {
            return proxyUtlity.DeleteProxy();
        }

        public bool SaveProxyToCredential()
        {
            return proxyUtlity.SaveProxyToCredential();
        }
        #endregion      
    }
}
