using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;
using MahApps.Metro.Controls;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for ForgotPassword.xaml
    /// </summary>
    public partial class ForgotPassWord :  MetroWindow, IDash7
    {
        #region Variables

        public delegate void ShowOverlay(bool show);

        public static event ShowOverlay ShowOrHIdeOverlayUI;

        public MessageResult MessageResult { get; set; }

        public Email m_email = Email.Instance;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ForgotPassWord(bool IsForgotPass)
        {
            // The owner is assigned before InitializeComponent so CenterOwner can place the window
            // over the main window.
            Owner = SwitchPage.Current.mainWindow;
            InitializeComponent();

            //Initial Language
            if (!this.Initialize())
            {
                LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
                // If language setup fails, the constructor stops here. The Loaded and KeyDown
                // handlers are not attached and the overlay is never shown.
                return;
            }
            this.Loaded += new RoutedEventHandler(Focus_ID);
            this.KeyDown += new KeyEventHandler(ForgotPassWord_KeyDown);

            // When this is not a forgot-password request, the header and body texts are replaced
            // with other localized strings.
            if (!IsForgotPass)
            {
                IDS_FORGOT_YOUR_PASSWORD_CONTENT.Text = LocalizeHelper.Content("IDS_FORGOT_YOUR_PASSWORD_CONTENT");
                IDS_FORGOT_YOUR_PASSWORD_HEADER.Text = LocalizeHelper.Content("IDS_ENTER_YOUR_EMAIL");
            }

            // This dims the main window. Every closing path (Escape, the close image, a valid
            // submit) hides the overlay again before calling Close.
            ShowOrHideOverLay(true);
        }
        #endregion

        #region Events

        #region Event ForgotPassWord
        /// <summary>
        /// Check if enter ESC key to close ForgotPassword window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ForgotPassWord_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ShowOrHideOverLay(false);
                MessageResult = MessageResult.CLOSED;
                Close();
            }
            if (e.Key == Key.Return)
            {
                SubmitEmail();
            }
        }
        #endregion

        /// <summary>
        /// multi language for forgot password
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            return this.MultiLanguage();
        }

        /// <summary>
        /// this function is used to shown or hide overlay
        /// </summary>
        /// <param name="Show"></param>
        private void ShowOrHideOverLay(bool Show)
        {
            // The event is static, so subscribers persist across window instances. With no
            // subscriber it is null and nothing happens.
            if (ShowOrHIdeOverlayUI != null)
                ShowOrHIdeOverlayUI(Show);
        }

        /// <summary>
        /// Set focus first control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Focus_ID(object sender, RoutedEventArgs e)
        {
            txtEmail.Focus();
        }

        /// <summary>
        /// Submit the entered email
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSubmitEmail_Click(object sender, RoutedEventArgs e)
        {
            SubmitEmail();
        }

        /// <summary>
        /// validate the entered email and close the window
        /// </summary>
        private void SubmitEmail()
        {
                // The error is cleared and the shared address is reset first. Any rejected or
                // empty input therefore leaves EmailAddress empty rather than holding a previous
                // value.
                SetError(false);
                m_email.EmailAddress = string.Empty;
                if (string.IsNullOrEmpty(txtEmail.Text.Trim()))
                {
                    SetError(true);
                    return;
                }
                // The trimmed text is matched case-insensitively, and the trimmed form is what
                // gets stored.
                if (Regex.IsMatch(txtEmail.Text.Trim(), Constant.LOGIN_PATTERN,RegexOptions.IgnoreCase))
                {
                    m_email.EmailAddress = txtEmail.Text.Trim();
                }
                else
                {
                    SetError(true);
                    return;
                }
           
            ShowOrHideOverLay(false);
            // OK is set only after validation passes, so callers can treat OK as meaning
            // EmailAddress holds a matching address.
            MessageResult = MessageResult.OK;
            Close();
        }
        /// <summary>
        /// set red border and show error message
        /// </summary>
        /// <param name="error"></param>
        private void SetError(bool error = true)
        {
            if (error)
            {
                IDS_FWP_VALIDATE_EMAIL.Visibility = System.Windows.Visibility.Visible;

                txtEmail.BorderBrush = System.Windows.Media.Brushes.Red;
            }
            else
            {
                IDS_FWP_VALIDATE_EMAIL.Visibility = System.Windows.Visibility.Hidden;
                txtEmail.BorderBrush = System.Windows.Media.Brushes.Gray;
            }
        }

        /// <summary>
        /// Close the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GR_MINIMIZE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowOrHideOverLay(false);
            MessageResult = MessageResult.CLOSED;
            Close();
        }

        /// <summary>
        /// Process when TextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing any non-empty text clears the red border and the message. The call is
            // deferred through the dispatcher, so it runs after the current text change completes.
            if (txtEmail.Text != string.Empty)
                {
                    Dispatcher.BeginInvoke((Action)(() => SetError(false)));
                }
        }
        #endregion



       
    }
}
