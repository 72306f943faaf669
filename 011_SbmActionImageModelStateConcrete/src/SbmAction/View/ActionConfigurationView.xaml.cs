using System.Windows;
using System.Windows.Controls;

namespace SbmAction.View
{
    /// <summary>
    /// ActionConfigurationView.xaml の相互作用ロジック: ボタンが結果を決めてウィンドウを閉じる
    /// </summary>
    public partial class ActionConfigurationView : UserControl
    {
        public ActionConfigurationView()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Close(ActionConfigurationDialogResult.Ok);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close(ActionConfigurationDialogResult.Cancel);
        }

        internal void btnLogOut_Click(object sender, RoutedEventArgs e)
        {
            Close(ActionConfigurationDialogResult.Logout);
        }

        private void Close(ActionConfigurationDialogResult result)
        {
            ((ActionConfigurationVm)DataContext).DialogResult = result;
            // Closes the modal window without asking to cancel the action.
            Window.GetWindow(this).DialogResult = true;
        }
    }
}
