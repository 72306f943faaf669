/*
 * A MahApps Metro dialog that shows a header and body text with one or two buttons whose captions
 * and returned answer depend on MessageType. Callers set MessageHeader, MessageContent and
 * MessageType before the window loads, because the Loaded handler copies them into the text blocks
 * and buttons; after the window closes, MessageResult holds the answer. The static
 * ShowOrHIdeOverlayUI event is raised with true when an instance is built, and with false just
 * before a button click, Escape or Enter closes it, so a subscriber can cover and uncover the rest
 * of the UI. Alt+F4 is swallowed, so the dialog closes through its buttons or keys.
 */
using RENTAVEX.Common;
using DLDPHIF;
using TELRORIX.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MahApps.Metro.Controls;
using TELRORIX;

namespace RENTAVEX.View
{
    /// <summary>
    /// Interaction logic for MessageBoxEx.xaml
    /// </summary>
    public partial class MessageBoxEx : MetroWindow
    {
        public string MessageHeader { get; set; }
        public string MessageContent { get; set; }

        /// <summary>
        /// Stays at its default unless a button or key sets it; for example, Escape on an
        /// Information or SaveDiscard box closes without assigning a result.
        /// </summary>
        public MessageUtils.MessageResult MessageResult { get; set; }
        public MessageUtils.MessageType MessageType { get; set; }

        public delegate void ShowOverlay(Boolean show);
        /// <summary>
        /// Static, so one subscriber list is shared by every dialog instance and stays attached
        /// between dialogs.
        /// </summary>
        public static event ShowOverlay ShowOrHIdeOverlayUI;
        public MessageBoxEx(double width)
        {
            InitializeComponent();
            this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);
            // The window is made two units narrower than the width passed in, e.g. 600 gives 598.
            this.Width = width - 2;
            if (ShowOrHIdeOverlayUI != null)
                ShowOrHIdeOverlayUI(true);
        }

        private void MessageBoxEx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape gives the negative answer for OKCancel, RetryCancel and YesNo; other
                // types fall through with MessageResult unchanged, but the window still closes.
                if (MessageType == MessageUtils.MessageType.OKCancel)
                    MessageResult = MessageUtils.MessageResult.Cancel;
                else if (MessageType == MessageUtils.MessageType.RetryCancel)
                    MessageResult = MessageUtils.MessageResult.Cancel;
                if (MessageType == MessageUtils.MessageType.YesNo)
                    MessageResult = MessageUtils.MessageResult.No;
                if (ShowOrHIdeOverlayUI != null)
                    ShowOrHIdeOverlayUI(false);
                this.Close();
            }
            // Enter takes the affirmative answer; RetryCancel reports Retry here, as its left
            // button does.
            if (e.Key == Key.Return)
            {
                if (MessageType == MessageUtils.MessageType.OKCancel)
                    MessageResult = MessageUtils.MessageResult.OK;
                else if (MessageType == MessageUtils.MessageType.RetryCancel)
                    MessageResult = MessageUtils.MessageResult.Retry;
                if (MessageType == MessageUtils.MessageType.YesNo)
                    MessageResult = MessageUtils.MessageResult.Yes;
                if (ShowOrHIdeOverlayUI != null)
                    ShowOrHIdeOverlayUI(false);
                this.Close();
            }
            // Alt+F4 arrives as Key.System with SystemKey F4; marking it handled keeps the window
            // from closing that way.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
                e.Handled = true;
        }

        public MessageBoxEx(double width, Boolean imageMsg)
        {
            InitializeComponent();
            this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);
            // Same setup as the single-argument constructor, plus the optional image swap.
            this.Width = width - 2;
            if (imageMsg)
            {
                // Relative pack URI into the RENTAVEX assembly; the image file must be built there as
                // a resource or loading fails.
                ImageSource iImageSourceMsg = new BitmapImage(new Uri("/RENTAVEX;component/Image/cloud.png", UriKind.Relative));
                this.image.Source = iImageSourceMsg;
            }
            if (ShowOrHIdeOverlayUI != null)
                ShowOrHIdeOverlayUI(true);
        }

        private void MessageBoxEx_Loaded(object sender, RoutedEventArgs e)
        {
            // An underscore in WPF button content marks the next character as the access key, so
            // "_OK" lets Alt+O press the left button.
            string accessKeyPrefix = "_";
            tbMsgHeader.Text = MessageHeader;
            tbMsgContent.Text = MessageContent;
            MSG_DONOT_SHOW_MESS_AGAIN.Text = LocalizeHelper.Content(LocalizeID.MSG_DONOT_SHOW_MESS_AGAIN);
            if (MessageType == MessageUtils.MessageType.Information)
            {
                // Only the Information case falls back to a literal "OK" when the localized text
                // is empty.
                string compareOk = LocalizeHelper.Content(LocalizeID.IDS_OK) == string.Empty ? "OK" : LocalizeHelper.Content(LocalizeID.IDS_OK);
                btnLeft.Content = accessKeyPrefix + compareOk.Trim();
                // Hidden, not Collapsed, so the right button still keeps its layout space.
                btnRight.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (MessageType == MessageUtils.MessageType.OKCancel)
            {
                btnLeft.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_OK).Trim();
                btnRight.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_CANCEL).Trim();
            }
            else if (MessageType == MessageUtils.MessageType.RetryCancel)
            {
                btnLeft.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_RETRY).Trim();
                btnRight.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_CANCEL).Trim();
            }
            else if (MessageType == MessageUtils.MessageType.SaveDiscard)
            {
                btnLeft.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_DEFAUSCAN_BTNSAVE).Trim();
                btnRight.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_DISCARD).Trim();
            }
            else if (MessageType == MessageUtils.MessageType.YesNo)
            {
                btnLeft.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_YES).Trim();
                btnRight.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_NO).Trim();
            }
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            // Information shares OK with OKCancel because its left button is the only one shown.
            if (MessageType == MessageUtils.MessageType.OKCancel || MessageType == MessageUtils.MessageType.Information)
                MessageResult = MessageUtils.MessageResult.OK;
            else if (MessageType == MessageUtils.MessageType.RetryCancel)
                MessageResult = MessageUtils.MessageResult.Retry;
            else if (MessageType == MessageUtils.MessageType.SaveDiscard)
                MessageResult = MessageUtils.MessageResult.Save;
            else if (MessageType == MessageUtils.MessageType.YesNo)
                MessageResult = MessageUtils.MessageResult.Yes;
            if (ShowOrHIdeOverlayUI != null)
                ShowOrHIdeOverlayUI(false);
            this.Close();
        }

        private void btnRight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Information has no case here because its right button is hidden in the Loaded
            // handler.
            if (MessageType == MessageUtils.MessageType.OKCancel)
                MessageResult = MessageUtils.MessageResult.Cancel;
            else if (MessageType == MessageUtils.MessageType.RetryCancel)
                MessageResult = MessageUtils.MessageResult.Cancel;
            else if (MessageType == MessageUtils.MessageType.SaveDiscard)
                MessageResult = MessageUtils.MessageResult.Discard;
            else if (MessageType == MessageUtils.MessageType.YesNo)
                MessageResult = MessageUtils.MessageResult.No;
            if (ShowOrHIdeOverlayUI != null)
                ShowOrHIdeOverlayUI(false);
            this.Close();
        }

        private void MessageBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Swallows Alt+F4 in the same way as MessageBoxEx_KeyDown.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
                e.Handled = true;
        }
    }
}
