using System;
using System.Windows;
using System.Windows.Controls;
using RENTAVEX.View;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Entity;
using TELRORIX.Common;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using RENTAVEX.Common;
using System.Windows.Threading;

namespace RENTAVEX
{
    /// <summary>
    /// Class Switch Page
    /// </summary>
    internal class SwitchPage : PropertyChangeBase
    {
        #region Memebership Variable

        /// <summary>
        /// IsSwitched is true while any page other than the main page is shown.
        /// </summary>
        private readonly AppSettings m_appSettings = AppSettings.CreateInstance();
        private DataMasterList dataMaster = DataMasterList.CreateInstance();
        private string title = string.Empty;

        public static bool IsBrowseScan = false;

        public static bool IsSwitched;

        #endregion Memebership Variable

        /// <summary>
        /// Constructor SwitchPage
        /// </summary>
        public SwitchPage()
        {
        }

        #region Property

        /// <summary>
        /// Get and Set mainWindow
        /// </summary>
        public MainWindow mainWindow { set; get; }

        /// <summary>
        /// Get and Set printerPage
        /// </summary>
        public PrinterPage PrinterPage { get; set; }

        /// <summary>
        /// Get or set the download.
        /// </summary>
        private Download download { get; set; }

        /// <summary>
        /// Get and Set mainPage
        /// </summary>
        public MainPage mainPage { get; set; }

        /// <summary>
        /// Gets or sets the default scan.
        /// </summary>
        public DefaultScan defaultScan { get; set; }

        /// <summary>
        /// Gets or sets the browse file.
        /// </summary>
        public BrowseFile browseFile { get; set; }

        /// <summary>
        /// Relays DefaultScan's favorite-added notification to listeners of this shared instance.
        /// </summary>
        public delegate void AddNewFavorite();

        public event AddNewFavorite AddNewFavoriteComplete;

        /// <summary>
        /// The Title property represents this view title ability.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                base.SetProperty(ref this.title, value);
            }
        }

        /// <summary>
        /// Current always returns this single instance. Pages reach the main window through it, so
        /// mainWindow must be set before any Switch or Forward call.
        /// </summary>
        private static SwitchPage current = new SwitchPage();

        /// <summary>
        /// Get Instance Switch Page
        /// </summary>
        public static SwitchPage Current
        {
            get
            {
                return SwitchPage.current;
            }
        }

        #endregion Property

        #region Memebership

        /// <summary>
        /// Switch to main page
        /// </summary>
        public void SwitchMain()
        {
            try
            {
                this.dataMaster.DisplayName = "";// Null data master list.
                // History is cleared once the pending navigation has completed, so that Back cannot
                // leave the main page once it is shown.
                this.mainWindow.Dispatcher.BeginInvoke(new Action(this.RemoveAllHistory), DispatcherPriority.Background);
                // The main page is built once and reused. The favorite handler is attached only
                // when the page is created, so it is never subscribed twice.
                if (this.mainPage == null)
                {
                    this.mainPage = new MainPage();
                    this.mainWindow.AddnewFavoriteComplete += new MainWindow.AddNewFavorite(this.mainWindow_AddnewFavoriteComplete);
                }

                this.mainWindow.main.Content = this.mainPage;
                this.SetIconButtonForMainWindown(true);
                IsSwitched = false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(LogMessage.SWITCH_PAGE_SWITCH_MAIN + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Empties the navigation journal of mainWindow.main. RemoveBackEntry returns null once no
        /// back entry is left, which ends the loop.
        /// </summary>
        public void RemoveAllHistory()
        {
            this.dataMaster.DisplayName = ""; // Null data master list.
            if (this.mainWindow.main.CanGoBack)
            {
                var currEntry = this.mainWindow.main.RemoveBackEntry(); //Always remove the 1st back entry.
                while (currEntry != null)
                {
                    currEntry = this.mainWindow.main.RemoveBackEntry();
                }
            }
        }

        private void mainWindow_AddnewFavoriteComplete()
        {
            if (this.mainPage != null)
            {
                this.mainPage.m_Action_LoadFavorite();
            }
        }

        /// <summary>
        /// Switch Browse File
        /// </summary>
        /// <param name="Login">Bool Login</param>
        /// <param name="serviceID">The service id</param>
        public void SwitchBrowseFile(bool Login, string serviceID = "")
        {
            try
            {
                // Null data master list.
                this.dataMaster.DisplayName = ""; 
                
                // An existing BrowseFile is reused only while CheckInitComplete returns false. In
                // that case the Login and serviceID arguments are ignored.
                if (this.browseFile == null || this.browseFile.CheckInitComplete())
                {
                    this.browseFile = new BrowseFile(Login, serviceID);
                }
                this.mainWindow.main.Content = this.browseFile;
                this.SetIconButtonForMainWindown(false);
                IsSwitched = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(LogMessage.SWITCH_PAGE_SWITCH_BROWSE_FILE + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The default scain.
        /// </summary>
        /// <param name="scanData">The scan data</param>
        public void SwitchDefaultScanner(DataDefaultScan scanData)
        {
            try
            {
                this.dataMaster.DisplayName = "DefaultScan";   // Data master List display.
                // A new DefaultScan is created on every call. Its favorite handler is attached to
                // the new instance only.
                this.defaultScan = new DefaultScan(scanData);
                this.mainWindow.main.Content = this.defaultScan;
                this.defaultScan.AddNewFavoritecomplete += this.defaultScan_AddNewFavoritecomplete;
                this.SetIconButtonForMainWindown(false);
                IsSwitched = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(LogMessage.SWITCH_PAGE_DEFAULT_SCANNER + ex.Message.ToString());
            }
        }

        private void defaultScan_AddNewFavoritecomplete()
        {
            if (this.AddNewFavoriteComplete != null)
            {
                this.AddNewFavoriteComplete();
            }
        }

        /// <summary>
        /// Switch Printer Page
        /// </summary>
        /// <param name="printerDefault">The default printer</param>
        /// <param name="listPrinterSetting">list printer setting</param>
        public void SwitchPrinterPage(PrinterView printerDefault, List<PrinterSetting> listPrinterSetting)
        {
            try
            {
                this.dataMaster.DisplayName = ""; // Null data master list.
                this.PrinterPage = new PrinterPage(printerDefault, listPrinterSetting);
                this.mainWindow.main.Content = this.PrinterPage;
                this.SetIconButtonForMainWindown(false);
                IsSwitched = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(LogMessage.SWITCH_PAGE_PRINTER + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Switch to download page to display file download.
        /// </summary>
        /// <param name="downloadData">The download data</param>
        public void SwitchDownload(BrowseFileDownloadData downloadData)
        {
            try
            {
                this.dataMaster.DisplayName = ""; // Null data master list.
                this.download = new Download(downloadData);
                this.mainWindow.main.Content = this.download;
                this.SetIconButtonForMainWindown(false);
                IsSwitched = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(LogMessage.SWITCH_PAGE_SWITCH_DOWNLOAD + ex.Message.ToString());
            }
        }

        /// <summary>
        /// When setIcon is true, the main-page look is shown and IsSwitched becomes false.
        /// GoForward throws when there is no forward entry, and that exception is logged here.
        /// </summary>
        public void Forward(bool setIcon = false)
        {
            try
            {
                this.dataMaster.DisplayName = ""; // Null data master list.
                this.mainWindow.main.NavigationService.GoForward();
                this.SetIconButtonForMainWindown(setIcon);
                IsSwitched = !setIcon;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(LogMessage.SWITCH_PAGE_ERROR_MESSAGE + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Load Default Scan
        /// </summary>
        public void ForwardDefaultScan()
        {
            // The display name is cleared even when there is no DefaultScan and the method returns
            // early.
            this.dataMaster.DisplayName = ""; // Null data master list.
            if (this.defaultScan == null)
            {
                return;
            }

            // Shows the last DefaultScan built by SwitchDefaultScanner, keeping its state.
            this.mainWindow.main.Content = this.defaultScan;
            this.SetIconButtonForMainWindown(false);
            IsSwitched = true;
        }

        /// <summary>
        /// Load Browse File
        /// </summary>
        public void ForwardBrosweFile()
        {
            this.dataMaster.DisplayName = ""; // Null data master list.
            if (this.browseFile == null)
            {
                return;
            }
            this.mainWindow.main.Content = this.browseFile;
            this.SetIconButtonForMainWindown(false);
            IsSwitched = true;
        }

        /// <summary>
        /// Set Icon For Main Window
        /// </summary>
        /// <param name="isMainWindow">Bool IsMainWindow</param>
        private void SetIconButtonForMainWindown(bool isMainWindow)
        {
            // true shows the Setting and FAQ areas with the plain button images. false hides them
            // and uses the blue set. Exceptions other than the two caught below reach the caller's
            // handler.
            try
            {
                string minimizeIMG = string.Empty;
                string closeIMG = string.Empty;
                string maximizeIMG = string.Empty;
                string maximizeNormalIMG = string.Empty;

                // Set Resource for button.
                if (isMainWindow)
                {
                    this.mainWindow.gr_Setting.Visibility = Visibility.Visible;
                    this.mainWindow.gr_FAQ.Visibility = Visibility.Visible;
                    minimizeIMG = Constant.IMG_MINI;
                    closeIMG = Constant.IMG_CLOSE;
                    maximizeIMG = Constant.IMG_MAXI;
                    maximizeNormalIMG = Constant.IMG_MAXINORM;
                }
                else
                {
                    this.mainWindow.gr_Setting.Visibility = Visibility.Collapsed;
                    this.mainWindow.gr_FAQ.Visibility = Visibility.Collapsed;
                    minimizeIMG = Constant.IMG_MINIBLUE;
                    closeIMG = Constant.IMG_CLOSEBLUE;
                    maximizeIMG = Constant.IMG_MAXIBLUE;
                    maximizeNormalIMG = Constant.IMG_MAXINORMBLUE;
                }

                // Set image in Maximize Menu, and Windown Maximize
                if (this.mainWindow.WindowState == WindowState.Maximized)
                {
                    this.mainWindow.img_MaxiMize.Source = new BitmapImage(new Uri(maximizeIMG, UriKind.Relative));
                }
                else
                {
                    this.mainWindow.img_MaxiMize.Source = new BitmapImage(new Uri(maximizeNormalIMG, UriKind.Relative));
                }

                this.mainWindow.img_Close.Source = new BitmapImage(new Uri(closeIMG, UriKind.Relative));
                this.mainWindow.img_minimize.Source = new BitmapImage(new Uri(minimizeIMG, UriKind.Relative));
            }
            catch (ArgumentNullException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion Memebership
    }
}
