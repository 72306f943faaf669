/*
 * Message panel that a host window embeds. The caller sets MessageHeader, MessageContent and
 * MessageType, and the Loaded handler fills in the texts and the button captions for that type.
 * Clicking the left button stores the affirmative result (OK, Retry, Save or Yes) and clicking the
 * right button stores the negative one (Cancel, Discard or No); either click then closes the host
 * window. Enter and Escape set the same results from the keyboard but close nothing, and Alt+F4 is
 * swallowed. The host window is either passed in or found from the visual tree once the panel has
 * loaded.
 */
namespace BRIVANIA.View
{
    using BRIVANIA.Common;
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using static BRIVANIA.Common.MessageUtils;
    using System.Windows.Input;

    public partial class MessageBoxEx : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
       
        /// <summary>
        /// Window that the buttons close: set by the first constructor, or by the Loaded lambda in
        /// the second.
        /// </summary>
        private Window m_window = null;
        public string MessageHeader { get; set; }
        public string MessageContent { get; set; }
        public BRIVANIA.Common.MessageUtils.MessageResult MessageResult { get; set; }
        public BRIVANIA.Common.MessageUtils.MessageType MessageType { get; set; }

        /// <summary>
        /// Initialize runs before m_window is set. With imageMsg, the panel takes the host window's
        /// full width.
        /// </summary>
        public MessageBoxEx(Window window, bool imageMsg)
        {
            this.InitializeComponent();
            this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);
            this.Initialize();
            m_window = window;
            if(imageMsg)
            {
                this.Width = window.Width;
            }
        }

        /// <summary>
        /// Enter maps to the left-button result and Escape to the right-button result, for
        /// OKCancel, RetryCancel and YesNo only. For OK and SaveDiscard, these keys leave
        /// MessageResult unchanged.
        /// </summary>
        private void MessageBoxEx_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Escape)
            {
                if(MessageType == MessageUtils.MessageType.OKCancel)
                {
                    this.MessageResult = MessageUtils.MessageResult.Cancel;
                }
                else if(MessageType == MessageUtils.MessageType.RetryCancel)
                {
                    this.MessageResult = MessageUtils.MessageResult.Cancel;
                }
                if (MessageType == MessageUtils.MessageType.YesNo)
                {
                    this.MessageResult = MessageUtils.MessageResult.No;
                }
                
            }
            if(e.Key == Key.Return)
            {
                if (MessageType == MessageUtils.MessageType.OKCancel)
                {
                    this.MessageResult = MessageUtils.MessageResult.OK;
                }
                else if (MessageType == MessageUtils.MessageType.RetryCancel)
                {
                    this.MessageResult = MessageUtils.MessageResult.Retry;
                }
                if (MessageType == MessageUtils.MessageType.YesNo)
                {
                    this.MessageResult = MessageUtils.MessageResult.Yes;
                }
            }
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // this matches Alt+F4. It marks the event handled so the routed event stops here.
            if(e.Key == Key.System &&  e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// This overload takes the host window from the visual tree once loaded and does not run the localization step.
        /// </summary>
        public MessageBoxEx(double width, bool imageMsg)
        {
            this.InitializeComponent();
            this.KeyDown += new KeyEventHandler(MessageBoxEx_KeyDown);
            // Two units narrower than the given width; for example, 400 gives 398.
            this.Width = width - 2;
            this.Loaded += (s, e) => { m_window = Window.GetWindow(this); };
        }
        private void MessageBoxEx_Loaded(object sender, RoutedEventArgs e)
        {
            // The leading underscore makes WPF treat the next character of a button caption as its
            // access key, so "_Yes" lets Alt+Y press the button.
            char prefix = '_';
            tbMsgHeader.Text = MessageHeader;
            tbMsgContent.Text = MessageContent;
            MSG_DONOT_SHOW_MESS_AGAIN.Text = LocalizeHelper.Content(LocalizeID.MSG_DONOT_SHOW_MESS_AGAIN);
            switch (MessageType)
            {
                case MessageUtils.MessageType.OK:
                    // Only the OK case falls back to a literal caption when the localized text is
                    // empty. The other cases use whatever LocalizeHelper returns.
                    string strOK = LocalizeHelper.Content(LocalizeID.IDS_OK) == string.Empty ? @"OK" : LocalizeHelper.Content(LocalizeID.IDS_OK);
                    btnLeft.Content = prefix + strOK.Trim();
                    // Hidden, not Collapsed, so the single remaining button keeps its place in the
                    // layout.
                    btnRight.Visibility = Visibility.Hidden;
                    break;
                case MessageUtils.MessageType.OKCancel:
                    btnLeft.Content = prefix + LocalizeHelper.Content(LocalizeID.IDS_OK).Trim();
                    btnRight.Content = prefix + LocalizeHelper.Content(LocalizeID.IDS_CANCEL).Trim();
                    break;
                case MessageUtils.MessageType.RetryCancel:
                    btnLeft.Content = prefix + LocalizeHelper.Content(LocalizeID.IDS_RETRY).Trim();
                    btnRight.Content = prefix + LocalizeHelper.Content(LocalizeID.IDS_CANCEL).Trim();
                    break;
                case MessageUtils.MessageType.SaveDiscard:
                    btnLeft.Content = prefix + LocalizeHelper.Content(LocalizeID.IDS_DEFAUSCAN_BTNSAVE).Trim();
                    btnRight.Content = prefix + LocalizeHelper.Content(LocalizeID.IDS_DISCARD).Trim();
                    break;
                case MessageUtils.MessageType.YesNo:
                    btnLeft.Content = prefix + LocalizeHelper.Content(LocalizeID.IDS_YES).Trim();
                    btnRight.Content = prefix + LocalizeHelper.Content(LocalizeID.IDS_NO).Trim();
                    break;
            }
        }
        /// <summary>
        /// The result is chosen from MessageType, and the host window is closed whatever the type.
        /// A type not listed here leaves MessageResult as it was.
        /// </summary>
        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            if (MessageType == MessageUtils.MessageType.OKCancel || MessageType == MessageUtils.MessageType.OK)
            {
                this.MessageResult = MessageUtils.MessageResult.OK;
            }
            else if (MessageType == MessageUtils.MessageType.RetryCancel)
            {
                this.MessageResult = MessageUtils.MessageResult.Retry;
            }
            else if (MessageType == MessageUtils.MessageType.SaveDiscard)
            {
                this.MessageResult = MessageUtils.MessageResult.Save;
            }
            else if (MessageType == MessageUtils.MessageType.YesNo)
            {
                this.MessageResult = MessageUtils.MessageResult.Yes;
            }
            m_window.Close();
        }

        /// <summary>
        /// Mirror of the left button. OK is not handled here, because its right button is hidden.
        /// </summary>
        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            if (MessageType == MessageUtils.MessageType.OKCancel)
            {
                this.MessageResult = MessageUtils.MessageResult.Cancel;
            }
            else if (MessageType == MessageUtils.MessageType.RetryCancel)
            {
                this.MessageResult = MessageUtils.MessageResult.Cancel;
            }
            else if (MessageType == MessageUtils.MessageType.SaveDiscard)
            {
                this.MessageResult = MessageUtils.MessageResult.Discard;
            }
            else if (MessageType == MessageUtils.MessageType.YesNo)
            {
                this.MessageResult = MessageUtils.MessageResult.No;
            }
            m_window.Close();
        }
        /// <summary>
        /// Returns whatever Utility.MultiLanguage reports for this control. Only the first
        /// constructor calls it.
        /// </summary>
        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }
    }
}
