/*
 * Hosts the application's main window: it makes SwitchPage.Current the binding source and
 * registers itself on it, then swaps pages in by replacing its own Content. The constructor
 * subscribes one overlay handler to static show/hide events on many views, so any dialog can dim
 * this window. That handler queues the change onto the UI thread. Resize and move handlers copy
 * the window geometry into the shared MainInfo object. On closing, a running or pending printer
 * update can block or cancel the close. Otherwise it saves status, settings and the community name
 * and deletes temporary files before the window goes away.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using System.Threading;
using System.ComponentModel;
using RENTAVEX.Common;
using RENTAVEX.Entity;
using TELRORIX.Common;
namespace RENTAVEX
{
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : MetroWindow
    {

        public delegate void AddNewFavorite();           
        /// <summary>
        /// Created once for the class. The location and size handlers write the window's position,
        /// size and maximized flag into this object.
        /// </summary>
        private static MainInfo m_MainInfo = MainInfo.CreateInstance();
        /// <summary>
        /// Built once, when the class is first used, by joining the user path with the temp folder
        /// named by the constant.
        /// </summary>
        public static string m_pathTempFolder = Common.Utility.GetUserPath() + Common.Utility.GetFolderTemp(TELRORIX.Constant.DATA_TEMP_FOLDER_DPM_UPDATE);
        
        /// <summary>
        /// Raised by Current_AddNewFavoriteComplete, so subscribers of this window hear
        /// SwitchPage's add-favorite completion.
        /// </summary>
        public event AddNewFavorite AddnewFavoriteComplete;
        public object witch = null;

        #region init

        public MainWindow()
        {
            try
            {   
                // InitializeComponent must run first; the named XAML elements and the content do
                // not exist until it returns.
                InitializeComponent();

                this.DataContext = SwitchPage.Current;

                // Remove Back, Forward Keyboard Shortcut
                NavigationCommands.BrowseBack.InputGestures.Clear();
                // BrowseBack and BrowseForward are static commands, so emptying their gesture
                // lists affects every window and frame in the application, not only this one.
                NavigationCommands.BrowseForward.InputGestures.Clear();

                // mainWindow is set before SwitchMain runs; moving it after the call would leave
                // the field unset while SwitchMain executes.
                SwitchPage.Current.mainWindow = this;
                SwitchPage.Current.SwitchMain();
                
                SwitchPage.Current.AddNewFavoriteComplete += new SwitchPage.AddNewFavorite(Current_AddNewFavoriteComplete);

                // These are static events on the view types, so any instance of those views can
                // dim or undim this window without holding a reference to it.
                RENTAVEX.View.MyPrinter.EventShowOrHideOverLayUI += new RENTAVEX.View.MyPrinter.ShowOrHideOverLayUI(ShoworHide_OverlayUI);
                RENTAVEX.View.PrinterPage.EventShowOrHideOverLayUi += new RENTAVEX.View.PrinterPage.ShowOrHideOverLayUi(ShoworHide_OverlayUI);
                RENTAVEX.View.Setting.EventShowOrHideOverLayUi += new RENTAVEX.View.Setting.ShowOrHideOverLayUi(ShoworHide_OverlayUI);
                RENTAVEX.View.OpenFileDialog.EventShowOrHideOverLayUi += new RENTAVEX.View.OpenFileDialog.ShowOrHideOverLayUi(ShoworHide_OverlayUI);
                RENTAVEX.View.SaveCustomScan.EventShowOrHideOverLayUi += new RENTAVEX.View.SaveCustomScan.ShowOrHideOverLayUi(ShoworHide_OverlayUI);
                
                RENTAVEX.View.MessageBoxEx.ShowOrHIdeOverlayUI += new RENTAVEX.View.MessageBoxEx.ShowOverlay(ShoworHide_OverlayUI);
                RENTAVEX.View.InputProxyServer.ShowOrHIdeOverlayUI += new RENTAVEX.View.InputProxyServer.ShowOverlay(ShoworHide_OverlayUI);
                RENTAVEX.View.DefaultScan.ShowOrHIdeOverlayUI += new RENTAVEX.View.DefaultScan.ShowOverlay(ShoworHide_OverlayUI);
                RENTAVEX.View.BrowseFile.EventShowOrHideOverlay += new RENTAVEX.View.BrowseFile.ShowOverlay(ShoworHide_OverlayUI);
                RENTAVEX.View.MyActions.EventShowOrHideOverlay += new RENTAVEX.View.MyActions.ShowOrHideOverLay(ShoworHide_OverlayUI);
                RENTAVEX.View.BrowseFileListItem.EventShowOrHideOverlay += new RENTAVEX.View.BrowseFileListItem.ShowOverlay(ShoworHide_OverlayUI);
                RENTAVEX.View.MainPage.EventShowOrHideOverLayUI += new RENTAVEX.View.MainPage.ShowOrHideOverLayUI(ShoworHide_OverlayUI);
                RENTAVEX.View.ForgotPassWord.ShowOrHIdeOverlayUI += new RENTAVEX.View.ForgotPassWord.ShowOverlay(ShoworHide_OverlayUI);

                this.LocationChanged += new EventHandler(Window_LocationChanged);
                this.SizeChanged += new SizeChangedEventHandler(Window_SizeChanged);
                
            }
            catch (Exception ex)
            {
                // An exception here is only logged, and every subscription after the failing line
                // is then never made.
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }


        private void ShoworHide_OverlayUI(bool Show)
        {
            // BeginInvoke queues the work onto the window's dispatcher, so views may call this
            // from worker threads. The method returns before the overlay changes.
            this.Dispatcher.BeginInvoke((ThreadStart)delegate
            {


                try
                {
                    if (Show)
                    {
                        // The returned task is not awaited, so the try only catches exceptions
                        // thrown before the call returns.
                        this.ShowOverlayAsync();
                    }
                    else
                    {
                        this.HideOverlayAsync();
                    }
                }
                catch (Exception ex)
                {
                    TELRORIX.Common.LogCtrl.WritelogError(ex);
                }

            });


        }

        /// <summary>
        /// Add new favorite complete
        /// </summary>
        private void Current_AddNewFavoriteComplete()
        {
            // A C# event with no subscribers is null; the check avoids a NullReferenceException
            // when nobody listens.
            if (AddnewFavoriteComplete != null)
            {
                AddnewFavoriteComplete();
            }
        }

        /// <summary>
        /// Change Source New
        /// </summary>
        /// <param name="nextPage"></param>
        public void Navigate(Page nextPage)
        {
            // The whole window Content is replaced, so the previous page is no longer shown or
            // held by this window.
            this.Content = nextPage;
        }

        private void Action_Setting(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // ShowDialog blocks until the Setting window closes, so HideOverlayAsync runs only
                // afterwards. If ShowDialog throws, the hide step is skipped and the overlay stays
                // shown.
                this.ShowOverlayAsync();
                new View.Setting() { Owner = this, ShowInTaskbar = false }.ShowDialog();
                this.HideOverlayAsync();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }

        /// <summary>
        /// Metro window closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MetroWindow_Closing(object sender, CancelEventArgs e)
        {            
            try
            {
                 string msgText = string.Empty;
                 string msgTitle = string.Empty;
                 // The warning title is set whenever an update is running or a result is pending,
                 // and isShowMessage marks that a prompt is open.
                 if (BRATEVEXUtility.isRunningUpdate || BRATEVEXUtility.isWaitingGetResult)
                {                                       
                    msgTitle = TELRORIX.MessageID.MSG_TITLE_WARNING;
                    BRATEVEXUtility.isShowMessage = true;

                } 
               
                 if (BRATEVEXUtility.isRunningUpdate)
                 {
                     LogCtrl.WritelogInfo(TELRORIX.LogMessage.MAIN_WINDOW_CONFIRM_CANCEL_UPDATE);

                     msgText = TELRORIX.MessageID.MSG_CONFIRM_CANCEL_UPDATE_FW_PRINTER;
                     // Reset is called before the prompt, and Set is called on both the OK and
                     // Cancel paths, so the event is set again whatever the user answers.
                     BRATEVEXUtility._pauseEvent.Reset();
                     MessageUtils.MessageResult met = MessageUtils.ShowMessage(MessageUtils.MessageType.OKCancel, msgTitle, msgText, this.ActualWidth);
                     if (met == MessageUtils.MessageResult.OK)
                     {


                         // On OK the update is marked as stopped and the printer info is stored;
                         // the method then falls through to the normal shutdown steps.
                         BRATEVEXUtility.infor.IsUpdating = false;
                         TELRORIX.PrinterController.PrinterUtil.UpdateInforPrinter(BRATEVEXUtility.infor);

                         BRATEVEXUtility.isShowMessage = false;
                         BRATEVEXUtility._pauseEvent.Set();
                     }
                     else
                     {
                         // Setting e.Cancel keeps the window open, and return skips all the
                         // cleanup below.
                         e.Cancel = true;
                         BRATEVEXUtility.isShowMessage = false;
                         BRATEVEXUtility._pauseEvent.Set();
                         return;
                     }
                 }
                 else if(BRATEVEXUtility.isWaitingGetResult)
                 {
                     LogCtrl.WritelogInfo(TELRORIX.LogMessage.MAIN_WINDOW_CANT_CANCEL_UPDATE);

                     // The warning title set above is cleared, so this OK-only notice shows no
                     // title.
                     msgTitle = string.Empty;
                     
                     msgText = TELRORIX.MessageID.IDS_PRINTER_UPDATING_NEW_FW;
                     MessageUtils.MessageResult met = MessageUtils.ShowMessage(MessageUtils.MessageType.OK, msgTitle, msgText, this.ActualWidth);
                     if (met == MessageUtils.MessageResult.OK)
                     {                        
                         // The close is cancelled only when the notice returns OK. Any other
                         // result falls through and the window closes with the normal cleanup.
                         e.Cancel = true;
                         BRATEVEXUtility.isShowMessage = false;                          
                         return;
                     }
                 }
               
                // Shutdown steps: isClosing is raised before the DLLs are released and settings
                // are saved. The two save helpers catch their own exceptions, so a failure in one
                // does not stop the others.
                UserSettings.SaveStatusLog(0, string.Empty, string.Empty);

                Utility.isClosing = true;
                TELRORIX.Common.LoadDynamicDLL.ReleaseDlls();   
                SaveCommunityName();
                SaveScanSettings();
                Utility.DeletePDFFileInBrowseFile();
                BRATEVEXUtility.DeleteIPAddressFolder();
                // The log line names the process as ProcessName plus ".exe".
                LogCtrl.WritelogInfo(string.Format(TELRORIX.LogMessage.MAIN_WINDOW_END_NORMAL, TELRORIX.Entity.AppSettings.CreateInstance().ProcessName+".exe"));
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        private void SaveCommunityName()
        {
            try
            {
                // PrinterPage is null when the printer page was never created; in that case there
                // is nothing to save.
                if (SwitchPage.Current.PrinterPage != null)
                {
                    SwitchPage.Current.PrinterPage.SaveCommunityName();
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        private void SaveScanSettings()
        {
            try
            {
                // defaultScan is null when the scan page was never created, so the save is
                // skipped.
                if (SwitchPage.Current.defaultScan != null)
                {
                    SwitchPage.Current.defaultScan.SaveSetting();
                }
            }
            catch (Exception ex)
            {
                TELRORIX.Common.LogCtrl.WritelogError(ex);
            }
        }

        #region Custome Window
        /// <summary>
        /// Window Location Changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Window_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                m_MainInfo.topWin = this.Top;
                m_MainInfo.leftWin = this.Left;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            
        }

        /// <summary>
        /// Window Size Changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                m_MainInfo.widthWin = this.ActualWidth;
                m_MainInfo.heightWin = this.ActualHeight;

                // Each alert is widened to the window width minus 185; for example, a window 950
                // wide gives alerts 765 wide. If mainPage is null, the exception is logged, and
                // AdjustWindowImage and the maxWin update are skipped for that resize.
                foreach (TELRORIX.Entity.AlertDescription i in SwitchPage.Current.mainPage.m_lstAlertDescription.ListAlert)
                {
                    i.alert_width = m_MainInfo.widthWin - 185;
                }

                RENTAVEX.Common.Utility.AdjustWindowImage(this, SwitchPage.IsSwitched);
                
                // maxWin follows WindowState on every size change, so it stays false for a normal
                // or minimized window.
                if (this.WindowState == WindowState.Maximized)
                {
                    m_MainInfo.maxWin = true;
                }
                else
                {
                    m_MainInfo.maxWin = false;
                }
                
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            
        }

        /// <summary>
        /// MaximizeButton_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MaximizeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool checkInstance = SwitchPage.IsSwitched;
                
                // The current IsSwitched state is passed through together with a fixed false.
                Utility.AdjustWindowSize(this, checkInstance, false);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }          
        }


        /// <summary>
        /// MinimizeButton_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// CloseButton_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Close(object sender, RoutedEventArgs e)
        {
            // Close raises the window's Closing event, where a running or pending update can
            // cancel the close.
            this.Close();
        }

        #endregion

        #endregion

   

        private void gr_FAQ_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            View.FAQ faq = new View.FAQ();
            // Unlike Action_Setting, no Owner is set and the overlay is not shown around this
            // dialog.
            faq.ShowDialog();
        }
       
    }
}
