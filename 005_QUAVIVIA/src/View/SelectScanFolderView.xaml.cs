/*
 * Code-behind for the scan-folder picker: the browse button hands the hosting window to the bound
 * SelectScanFolderVm, which shows the folder dialog.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace QUAVIVIA.View
{
    /// <summary>
    /// SelectScanFolderView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectScanFolderView : UserControl
    {
        public SelectScanFolderView()
        {
            InitializeComponent();
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as SelectScanFolderVm;
            Window window = Window.GetWindow(this);
            if (this.DataContext is SelectScanFolderVm)
            {
                // In a MetroWindow an overlay is shown before the dialog call and hidden after it;
                // other windows open the dialog directly.
                if (window is MetroWindow)
                {
                    MetroWindow win = window as MetroWindow;
                    win.ShowOverlayAsync();
                    vm.ShowBrowseFolder(window);
                    win.HideOverlayAsync();
                }
                else
                {
                    vm.ShowBrowseFolder(window);
                }                
            }
        }
    }
}
