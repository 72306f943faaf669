/*
 * Modal dialog that asks for a proxy user name and password. It writes them into the shared
 * Proxy.Instance only when both are non-empty and the user confirms. The constructor sets owner or
 * centering, binds localized labels, localizes the window and raises one of two static overlay
 * events with true. Its close paths (Escape, Return, the cancel handler and the OK handler) raise
 * the same event with false. Two flags track whether each box holds text, and the OK button is
 * enabled only while both do. Callers read MessageResult after ShowDialog returns.
 */
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for MessageProxy.xaml
    /// </summary>
    public partial class MessageProxy : MetroWindow
    {
        /// <summary>
        /// Subscribers receive true when a dialog opens and false when it closes. The Setting
        /// variant below is raised instead when the dialog was built with isSetting.
        /// </summary>
        public delegate void ShowOverlay(bool show);

        /// <summary>
        /// Static, so subscriptions are shared by every dialog instance and stay until removed.
        /// </summary>
        private static ShowOverlay showHideOverlay;
        public static event ShowOverlay ShowOrHIdeOverlayUI
        {
            // Lock-free subscription: the handler is combined with the current delegate and
            // swapped in only if no other thread changed the field meanwhile, otherwise the loop
            // retries.
            add { ShowOverlay handler = showHideOverlay; ShowOverlay check; do { check = handler; ShowOverlay combine = (ShowOverlay)Delegate.Combine(check, value); handler = System.Threading.Interlocked.CompareExchange(ref showHideOverlay, combine, check); } while (handler != check); }
            // Same retry loop for removal; removing a handler that is not subscribed leaves the
            // field unchanged.
            remove { ShowOverlay handler = showHideOverlay; ShowOverlay check; do { check = handler; ShowOverlay remove = (ShowOverlay)Delegate.Remove(check, value); handler = System.Threading.Interlocked.CompareExchange(ref showHideOverlay, remove, check); } while (handler != check); }
        }

        public delegate void ShowOverlaySetting(bool show);

        private static ShowOverlaySetting showHideOverlaySetting;
        public static event ShowOverlaySetting ShowOrHIdeOverlayUISetting
        {
            // Same compare-and-swap pattern as the event above, applied to the Setting delegate.
            add { ShowOverlaySetting handler = showHideOverlaySetting; ShowOverlaySetting check; do { check = handler; ShowOverlaySetting combine = (ShowOverlaySetting)Delegate.Combine(check, value); handler = System.Threading.Interlocked.CompareExchange(ref showHideOverlaySetting, combine, check); } while (handler != check); }
            remove { ShowOverlaySetting handler = showHideOverlaySetting; ShowOverlaySetting check; do { check = handler; ShowOverlaySetting remove = (ShowOverlaySetting)Delegate.Remove(check, value); handler = System.Threading.Interlocked.CompareExchange(ref showHideOverlaySetting, remove, check); } while (handler != check); }
        }

        /// <summary>
        /// Set in the constructor; decides which of the two overlay events each open and close
        /// raises.
        /// </summary>
        private bool FlagIsSetting;

        /// <summary>
        /// Set to OK only after credentials were stored, and to Cancel by the cancel handler or by
        /// Escape in Login mode.
        /// </summary>
        public RENTAVEX.Common.MessageUtils.MessageResult MessageResult
        {
            get;
            set;
        }

        /// <summary>
        /// Not assigned in this class; the Escape and Return handlers set a result or check the
        /// boxes only when it equals Login.
        /// </summary>
        public RENTAVEX.Common.MessageUtils.MessageType MessageType
        {
            get;
            set;
        }

        /// <summary>
        /// Data context holding the localized label texts. It has no change notification, so bound
        /// labels show the values set in the constructor.
        /// </summary>
        public class TitleMSG_PRX
        {

            string prx_ID;
            public string PRX_ID
            {
                get
                {
                    return prx_ID;
                }
                set
                {
                    prx_ID = value;
                }
            }

            string prx_PW;
            public string PRX_PW
            {
                get
                {
                    return prx_PW;
                }
                set
                {
                    prx_PW = value;
                }
            }
        }
        public MessageProxy(double width, bool isSetting, bool isShowCenter = false)
        {
            // A failure anywhere in setup is logged and leaves a partly initialized window instead
            // of throwing to the caller.
            try
            {
                this.FlagIsSetting = isSetting;
                this.InitializeComponent();
                if (isShowCenter)
                {
                    this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                else
                {
                    // Without center mode the dialog is owned by the main window, so it stays on
                    // top of it.
                    Owner = SwitchPage.Current.mainWindow;
                }
                //This is when on language change instantly Keep Language Eng
                TitleMSG_PRX title = new TitleMSG_PRX();
                title.PRX_ID = TELRORIX.Common.LocalizeHelper.Content(TELRORIX.LocalizeID.IDS_PROXY_ID);
                title.PRX_PW = TELRORIX.Common.LocalizeHelper.Content(TELRORIX.LocalizeID.IDS_LOGIN_PASSWORD);
                DataContext = title;

                // Localizable Language Message
                if (!this.Initialize())
                {
                    // On a localization failure the constructor stops here, so focus, key
                    // handling, width, the overlay event and disabling the OK button are all
                    // skipped.
                    LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                    return;
                }

                this.Loaded += Focus_ID;

                KeyDown += new KeyEventHandler(MessageProxy_KeyDown);
                // For example, a width of 800 gives a dialog 796 wide.
                this.Width = width - 4;
                if (FlagIsSetting)
                {
                    if (showHideOverlaySetting != null)
                    {
                        // Subscribers run synchronously here, before the caller shows the dialog.
                        showHideOverlaySetting(true);
                    }
                }
                else
                {
                    if (showHideOverlay != null)
                    {
                        showHideOverlay(true);
                    }
                }
                // The OK button starts disabled; the change handlers enable it once both boxes
                // hold text.
                btnLeft.IsEnabled = false;
            }
            catch (Exception err)
            {
                LogCtrl.WritelogError(err);
            }
        }

        /// <summary>
        /// Focus to ID proxy
        /// </summary>
        private void Focus_ID(object sender, RoutedEventArgs e)
        {
            this.IDS_PROXY_TXT_ID.Focus();
        }

        /// <summary>
        /// Convert Language
        /// </summary>
        public bool Initialize()
        {
            return RENTAVEX.Common.Utility.MultiLanguage(this);
        }

        private void MessageProxy_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the dialog. The result becomes Cancel only in Login mode; otherwise it
            // keeps its current value.
            if (e.Key == Key.Escape)
            {
                if (this.MessageType == RENTAVEX.Common.MessageUtils.MessageType.Login)
                {
                    this.MessageResult = RENTAVEX.Common.MessageUtils.MessageResult.Cancel;
                }

                if (FlagIsSetting)
                {
                    if (showHideOverlaySetting != null)
                    {
                        showHideOverlaySetting(false);
                    }
                }
                else
                {
                    if (showHideOverlay != null)
                    {
                        showHideOverlay(false);
                    }
                }
                // Invoke from the UI thread runs Close synchronously; MethodInvoker serves only as
                // a parameterless delegate type.
                Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(this.Close));
            }
            if (e.Key == Key.Return)
            {
                if (this.MessageType == RENTAVEX.Common.MessageUtils.MessageType.Login)
                {
                    // If either box is empty, both are cleared and the dialog stays open with no
                    // overlay change.
                    if (string.IsNullOrEmpty(IDS_PROXY_TXT_ID.Text) || string.IsNullOrEmpty(IDS_PROXY_TXT_Password.Password))
                    {
                        IDS_PROXY_TXT_ID.Clear();
                        IDS_PROXY_TXT_Password.Clear();
                        return;
                    }
                    else
                    {
                        // Stores the credentials where CheckProxy's requests read them.
                        TELRORIX.Entity.Proxy.Instance.UserName = IDS_PROXY_TXT_ID.Text;
                        TELRORIX.Entity.Proxy.Instance.PassWord = IDS_PROXY_TXT_Password.Password;
                        this.MessageResult = RENTAVEX.Common.MessageUtils.MessageResult.OK;
                    }
                }

                // Outside Login mode, Return closes the dialog without setting a result.
                if (FlagIsSetting)
                {
                    if (showHideOverlaySetting != null)
                    {
                        showHideOverlaySetting(false);
                    }
                }
                else
                {
                    if (showHideOverlay != null)
                    {
                        showHideOverlay(false);
                    }
                }
                Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(this.Close));
            }
        }

        private void btn_cancel(object sender, RoutedEventArgs e)
        {
            // Cancel closes the dialog regardless of MessageType.
            this.MessageResult = RENTAVEX.Common.MessageUtils.MessageResult.Cancel;
            if (FlagIsSetting)
            {
                if (showHideOverlaySetting != null)
                {
                    showHideOverlaySetting(false);
                }
            }
            else
            {
                if (showHideOverlay != null)
                {
                    showHideOverlay(false);
                }
            }
            Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(this.Close));
        }

        private void btnLeft_Click_1(object sender, RoutedEventArgs e)
        {
            // Either box empty: both are cleared and focus returns to the ID box, leaving the
            // dialog open.
            if (string.IsNullOrEmpty(IDS_PROXY_TXT_ID.Text) || string.IsNullOrEmpty(IDS_PROXY_TXT_Password.Password))
            {
                IDS_PROXY_TXT_ID.Clear();
                IDS_PROXY_TXT_Password.Clear();
                IDS_PROXY_TXT_ID.Focus();
            }
            else
            {
                TELRORIX.Entity.Proxy.Instance.UserName = IDS_PROXY_TXT_ID.Text;
                TELRORIX.Entity.Proxy.Instance.PassWord = IDS_PROXY_TXT_Password.Password;
                // Set before the overlay event and Close, so the result is in place when
                // ShowDialog returns.
                this.MessageResult = RENTAVEX.Common.MessageUtils.MessageResult.OK;

                if (FlagIsSetting)
                {
                    if (showHideOverlaySetting != null)
                    {
                        showHideOverlaySetting(false);
                    }
                }
                else
                {
                    if (showHideOverlay != null)
                    {
                        showHideOverlay(false);
                    }
                }
                Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(this.Close));
            }
        }

        /// <summary>
        /// Cached non-empty state of each box; both must be true for the OK button to be enabled.
        /// </summary>
        private bool m_isIDText;
        private bool m_isPassText;

        private void IDS_PROXY_TXT_ID_TextChanged(object sender, TextChangedEventArgs e)
        {
            // For example, typing "a" into the ID while the password is empty sets this flag, but
            // the button stays disabled.
            if (IDS_PROXY_TXT_ID.Text.Length > 0)
            {
                m_isIDText = true;
            }
            else
            {
                m_isIDText = false;
            }
            if (m_isIDText && m_isPassText)
            {
                // BeginInvoke queues the change on the dispatcher instead of applying it inside
                // the event. Queued updates run in order, so the latest keystroke decides the
                // button state.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    btnLeft.IsEnabled = true;
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    btnLeft.IsEnabled = false;
                }));
            }
        }

        private void IDS_PROXY_TXT_Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox has no TextChanged, so the password side mirrors the ID handler through
            // PasswordChanged.
            if (IDS_PROXY_TXT_Password.Password.Length > 0)
            {
                m_isPassText = true;
            }
            else
            {
                m_isPassText = false;
            }
            if (m_isIDText && m_isPassText)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    btnLeft.IsEnabled = true;
                }));
            }
            else
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    btnLeft.IsEnabled = false;
                }));
            }
        }
    }
}
