/*
 * Alert window shown while a scan image is saved. Its constructor takes the window width, binds it
 * to the main window and dims the main window with an overlay. Closing removes that overlay again.
 * Loading applies the current language to the controls, and Alt+F4 is swallowed so the window
 * can't be closed that way.
 */
using System.Windows;
using System.Windows.Input;
using RENTAVEX.Common;
using TELRORIX;
using TELRORIX.Common;
using IF;
using MahApps.Metro.Controls;

namespace RENTAVEX.View
{
	/// <summary>
	/// Interaction logic for DlgAlertSave.xaml
	/// </summary>
	public partial class DlgAlertSave : MetroWindow,IDash7
	{
        public DlgAlertSave(double witdh)
        {
            this.InitializeComponent();
            // Owning the main window keeps this dialog above it.
            this.Owner = SwitchPage.Current.mainWindow;
            this.Width = witdh;
            // Subscribed before the overlay is shown, so every close of this window hides the
            // overlay again.
            Closing += DlgAlertSave_Closing;
            SwitchPage.Current.mainWindow.ShowOverlayAsync();
            LogCtrl.WritelogInfo("Show Overlay when Save scan image");
        }

        private void DlgAlertSave_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SwitchPage.Current.mainWindow.HideOverlayAsync();
            LogCtrl.WritelogInfo("Hide Overlay when Save scan image");
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // A language failure is only logged, and the window stays open with its default texts.
            if (!Initialize())
            {
                LogCtrl.WritelogError(LogMessage.SET_LANGUAGE_FAIL);
            }
        }

        /// <summary>
        ///  Set value for controls
        /// </summary>
        /// <returns>True is ok.False is not oke</returns>
        public bool Initialize()
        {
            return Utility.MultiLanguage(this);
        }
        private void MetroWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

            //alt + F4
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                // Marking the key as handled stops the system close that Alt+F4 would trigger.
                e.Handled = true;
            }

        }

    

  
	}
}
