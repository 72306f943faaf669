/*
 * Alert window that centers on the window passed in and stays out of the taskbar. It records OK or
 * Cancel in MessageResult when a choice is made and then closes itself, so callers read
 * MessageResult after it has closed.
 */
namespace BRIVANIA.View
{
    using BRIVANIA.Common;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Resources;
    using static BRIVANIA.Common.MessageUtils;
    using System.Windows.Input;

    public partial class DlgAlertClose : Window
    {
       
        public string MessageContent { get; set; }
        public MessageResult MessageResult { get; set; }
        public MessageType MessageType { get; set; }
        /// <summary>
        /// Owner is assigned before the window is shown so that CenterOwner can place it over that
        /// window. Utility.MultiLanguage runs last, after InitializeComponent has built the
        /// controls.
        /// </summary>
        public DlgAlertClose(Window oner)
        {
            InitializeComponent();
            this.Owner = oner;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            this.Initialize();
        }

        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }

        private void btnLeft_Click_1(object sender, RoutedEventArgs e)
        {
            MessageResult = MessageResult.OK;
            this.Close();
        }        

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            MessageResult = MessageResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Pressing on this element counts as a cancel, the same as the right button.
        /// </summary>
        private void GR_MINIMIZE_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MessageResult = MessageResult.Cancel;
            this.Close();
        }

      
    }
}
