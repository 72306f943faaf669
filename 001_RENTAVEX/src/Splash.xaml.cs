using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using TELRORIX.Common;
using TELRORIX.Entity;
using RENTAVEX.View;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Security.Cryptography;
using RENTAVEX.Common;
using TELRORIX;
using RENTAVEX.Controller.DocHubManager;
using MahApps.Metro.Controls;
using RENTAVEX.Controller.MyAction;

namespace RENTAVEX
{
    /// <summary>
    /// Interaction logic for Splash.xaml
    /// </summary>
    public partial class Splash : MetroWindow
    {
        #region Variable Membership

        /// <summary>
        /// Delegate void on load complete
        /// </summary>
        public delegate void EventCompleteDelegate();

        /// <summary>
        /// Event when load complete
        /// </summary>
        public event EventCompleteDelegate LoadComplete;

        /// <summary>
        /// Object commom localize
        /// </summary>
        private LocalizeHelper localize = new LocalizeHelper();

        /// <summary>
        /// Object for init setting
        /// </summary>
        private InitSetting initSetting = new InitSetting();

        /// <summary>
        /// Set by Initialize before the scan settings and favorites are read from it. Holds the
        /// local app-data folder plus AppDataFolder, always ending in a backslash.
        /// </summary>
        private static string m_strFolderFullPath = string.Empty;

        /// <summary>
        /// Get instance app config info
        /// </summary>
        private AppSettings m_appSetting = AppSettings.CreateInstance();

        /// <summary>
        /// The main window
        /// </summary>
        private MainWindow mainWindow;

        /// <summary>
        /// Get value value all model for check
        /// </summary>
        private readonly List<string> ModuleModels
                                    = new List<string>
                                    {
                                        "Torritix Printer Hub for Torritix Printer E310dw",
                                        "Torritix Color MFP E525w",
                                        "Torritix Printer Hub for Torritix MFP E514dw",
                                        "Torritix Printer Hub for Torritix MFP E515dn",
                                        "Torritix Printer Hub for Torritix MFP E515dw",
                                        "Torritix Color MFP H625cdw Printer modules",
                                        "Torritix Color MFP H825cdw Printer modules",
                                        "Torritix MFP H815dw Printer modules"
                                    };
        #endregion

        /// <summary>
        /// Constructor Splash
        /// </summary>
        public Splash()
        {
            // This runs before InitializeComponent and before MainWindow is built on the loader
            // thread, so whatever it sets is already in place when those windows are created.
            Utility.SetBrowserEmulationVersion(BrowserEmulationVersion.Version8);
            this.InitializeComponent();
            // LoadComplete is raised from LoadThread, so this handler runs on the loader thread
            // and not on the splash's UI thread.
            this.LoadComplete += this.Splash_LoadComplete;
            this.Loaded += this.Splash_Loaded;
        }

        #region MEMBERSHIP

        /// <summary>
        /// Occur when the Splash load completed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The parameter</param>
        private void Splash_Loaded(object sender, RoutedEventArgs e)
        {
            // Initialize runs here on the splash's UI thread. The loader thread is started only if
            // it returns true.
            this.LoadMainWindow();
        }

        /// <summary>
        /// Occur when Main window load complete
        /// </summary>
        private void Splash_LoadComplete()
        {
            // This runs on the loader thread that created mainWindow, so Show is called on its
            // owning thread. The splash belongs to the UI thread, so Hide has to go through the
            // splash's own dispatcher.
            this.mainWindow.Show();
            this.Dispatcher.BeginInvoke(new ThreadStart(this.Hide));
            // Starts the message loop for the loader thread, which the main window needs. It
            // blocks until ExitAllFrames is called in mainWindow_Closing, so LoadThread does not
            // return while the main window is open.
            Dispatcher.Run();
        }

        /// <summary>
        /// Initialize the application settings and data.
        /// </summary>
        /// <returns>True if the initialization succeeded</returns>
        private bool Initialize()
        {
            // Remove unused file
            LogCtrl.ClearOldLog(Constant.LOG_DASH, false);

            // Write log
            var currentPathApp = BRATEVEXUtility.GetCurrentPathApp(m_appSetting.ProcessName + ".exe");
            LogCtrl.WritelogInfo(string.Format(LogMessage.SPLASH_START_FROM, m_appSetting.ProcessName + ".exe", currentPathApp));
            LogCtrl.WritelogInfo(string.Format(LogMessage.SPLASH_RENVELIN_VERSION, m_appSetting.LatestVersion));

            // Window OS
            var windowOS = VersionWindow.NameOS;
            LogCtrl.WritelogInfo(string.Format(LogMessage.SPLASH_WINDOW_VERSION, windowOS));

            // Bit
            var bitVersion = Environment.Is64BitOperatingSystem ? "64" : "32";
            LogCtrl.WritelogInfo(string.Format(LogMessage.SPLASH_WINDOW_BIT, bitVersion));

            // Load setting application
            if (!this.localize.Initialize() || !this.initSetting.GetAppConfig())
            {
                // Before layout the window has no actual size, so a fixed width is set. The width
                // is passed on as the message box width.
                if (0 == this.ActualWidth && 0 == this.ActualHeight)
                {
                    this.Width = Constant.WIDTH_SPLASH;
                }

                this.BorderThickness = new Thickness(0);
                MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, MessageID.MSG_ERROR_MAIN, this.Width);
                // Returning false after closing keeps LoadMainWindow from starting the loader
                // thread.
                this.Close();
                return false;
            }
            
            // Log all properties
            Utility.LogAllPropertiesSetting(m_appSetting);

            // Set up setting for Unique browser
            DocHubManagerCtrl.SetupSettings(string.Empty);

            // Save geo info
            BRATEVEXUtility.m_currentLanguageAndLocation = BRATEVEXUtility.GetGeoInfo();

            // Change GB to UK due to Microsoft can not read GB
            if (BRATEVEXUtility.m_currentLanguageAndLocation.Contains("gb"))
            {
                // Contains is case-sensitive, so "GB" in upper case is left alone. Replace changes
                // every "gb" in the string, not only the region part.
                BRATEVEXUtility.m_currentLanguageAndLocation = BRATEVEXUtility.m_currentLanguageAndLocation.Replace("gb", "uk");
            }

            ////Log current language and location
            LogCtrl.WritelogInfo(LogMessage.SPLASH_CURRENT_LANGUAGE_LOCATION + BRATEVEXUtility.m_currentLanguageAndLocation);

            // Check message is need to show
            if (!this.IsNeedToShowMsg())
            {
                // IsNeedToShowMsg returns false only when no supported printer module is
                // installed. The modal dialog then blocks, and start-up ends when it is dismissed.
                var dlgCenterButton = new RENTAVEX.View.DlgCenterButton(this.Width)
                {
                    ShowInTaskbar = false,
                    Owner = SwitchPage.Current.mainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };

                dlgCenterButton.ShowDialog();
                this.Close();
                return false;
            }

            // Read device information
            Firmware.ReadFirmware();

            // Set status was check complete to default
            foreach (LastCheckINI lastCheckIni in LastCheckINI.Instance.LastCheck)
            {
                // Only entries with NeedUpdate "0" lose their cached server firmware version. All
                // other entries keep it.
                if (lastCheckIni.NeedUpdate.Equals("0"))
                {
                    lastCheckIni.LatestServerFWversion = string.Empty;
                    lastCheckIni.LatestServerFWversionName = string.Empty;
                }
            }

            // Writing the file back here makes the reset above persist.
            Firmware.WriteLastCheckIni();

            // Init proxy when application start
            TELRORIX.ProxyEx.ProxyUtility proxyUtility = new TELRORIX.ProxyEx.ProxyUtility();
            // This has to come before SaveProxyInfo, which takes the user name and password from
            // Proxy.Instance.
            proxyUtility.ReadProxy();
            DocHubManagerCtrl.SaveProxyInfo(Proxy.Instance.UserName, Proxy.Instance.PassWord);

            // Create folder data
            m_strFolderFullPath = System.IO.Path.Combine(
                           Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                           AppSettings.CreateInstance().AppDataFolder) + @"\";

            // Delete folder Temp and Dynamic Website Loader daily
            var userPath = Utility.GetUserPath();
            var tempFolderPath = userPath + Utility.GetFolderTemp(Constant.DATA_TEMP_FOLDER);
            var udpateDPMPath = userPath + Utility.GetFolderTemp(Constant.DATA_TEMP_FOLDER_DPM_UPDATE);

            // Both folders are deleted on every start-up.
            Utility.DeleteFolder(tempFolderPath);
            Utility.DeleteFolder(udpateDPMPath);

            // Create default scan settings
            this.InitDefaultScantSettings();

            // Create list scan favorite
            this.InitListScanFavoriteSettings();

            // Delete the .pdf file in BrowseFile
            Utility.DeletePDFFileInBrowseFile();

            // Delete folder contain inbox
            BRATEVEXUtility.DeleteIPAddressFolder();

            ////Define current folder run application (folder contain ExEndAppCtrl, Tool_Adjustscanner, Adjust_Scanner, Setting_File
            AdjustScanner.m_Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\";

            return true;
        }

        /// <summary>
        /// Function check message need to show
        /// </summary>
        /// <returns>Message need to show</returns>
        private bool IsNeedToShowMsg()
        {
            // Returns true when an installed program's DisplayName exactly matches an entry in
            // ModuleModels. Both the native and the Wow6432Node Uninstall keys are read, so
            // duplicates are possible, and Any is not affected by them.
            try
            {
                // Check if any supported printer module is installed
                List<string> programs = new List<string>();
                string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                // If the key is absent, OpenSubKey returns null and the loop throws. The catch
                // below then treats this as a module being present.
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyName))
                {
                    foreach (string skName in rk.GetSubKeyNames())
                    {
                        using (RegistryKey sk = rk.OpenSubKey(skName))
                        {
                            string displayName = (string)sk.GetValue("DisplayName");
                            if (!string.IsNullOrEmpty(displayName))
                            {
                                programs.Add(displayName);
                            }
                        }
                    }
                }

                keyName = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyName))
                {
                    foreach (string skName in rk != null ? rk.GetSubKeyNames() : new string[0])
                    {
                        using (RegistryKey sk = rk.OpenSubKey(skName))
                        {
                            string displayName = (string)sk.GetValue("DisplayName");
                            if (!string.IsNullOrEmpty(displayName))
                            {
                                programs.Add(displayName);
                            }
                        }
                    }
                }

                // List.Contains compares the whole name case-sensitively, so a name with a suffix
                // or different casing does not match.
                return programs.Any(program => this.ModuleModels.Contains(program));
            }
            catch (Exception ex)
            {
                // Write log
                LogCtrl.WritelogError(ex);
                // Any failure lets start-up continue rather than showing the unsupported-module
                // dialog.
                return true;
            }
        }

        /// <summary>
        /// Read file config default scan
        /// </summary>
        /// <returns>Status of read file config</returns>
        private bool InitDefaultScantSettings()
        {
            try
            {
                // The default scan folder under My Pictures is created before the settings that
                // refer to it are read.
                string DEFAULT_FOLDER = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),Constant.DEFAULT_FOLDER);
                if (!Directory.Exists(DEFAULT_FOLDER))
                {
                    Directory.CreateDirectory(DEFAULT_FOLDER);
                }
                DefaultScanSetting defaultScanSetting = new DefaultScanSetting();

                // m_strFolderFullPath must already be set by Initialize, otherwise the file is
                // looked up with an empty folder path.
                bool status = defaultScanSetting.ReadXMLFile(m_strFolderFullPath, Constant.DEFAULT_SCAN_SETTINGS_FILE);
                if (!status)
                {
                    LogCtrl.WritelogError(string.Format(LogMessage.MAINWINDOWN_INIT_SETTING));
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Read file scan favorite xml file
        /// </summary>
        /// <returns>Status of read file config</returns>
        private bool InitListScanFavoriteSettings()
        {
            try
            {
                // Reads the favorites from the same app-data folder as the default scan settings.
                ListScanFavorite.Instance.InitListScanFavorite(m_strFolderFullPath);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Occur when Main window load complete
        /// </summary>
        private void LoadMainWindow()
        {
            // Every failure, whether in Initialize or in starting the thread, ends with the error
            // message and the splash closing.
            try
            {
                // Initialize setting
                if (!this.Initialize())
                {
                    return;
                }

                // Create thread to load main window
                ThreadStart thStartRunMac = new ThreadStart(this.LoadThread);
                Thread th = new Thread(thStartRunMac);
                th.Name = "ThreadLoadMainWindow";
                // WPF windows need an STA thread. The MainWindow created on this thread belongs to
                // it and is driven by its own dispatcher.
                th.SetApartmentState(ApartmentState.STA);
                th.Start();
            }
            catch (ArgumentException ex)
            {
                this.ShowMessageError();

                // Write log
                LogCtrl.WritelogError(ex);
            }
            catch (ThreadStateException ex)
            {
                this.ShowMessageError();

                // Write log
                LogCtrl.WritelogError(ex);
            }
            catch (InvalidOperationException ex)
            {
                this.ShowMessageError();

                LogCtrl.WritelogError(ex);
            }
            catch (OutOfMemoryException ex)
            {
                this.ShowMessageError();

                // Write log
                LogCtrl.WritelogError(ex);
            }
            catch (Exception ex)
            {
                this.ShowMessageError();
                
                // Write log
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Handle show message error
        /// </summary>
        private void ShowMessageError()
        {
            // The splash closes after the message, so after this no main window is created.
            this.BorderThickness = new Thickness(0);
            MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, MessageID.MSG_ERROR_LOAD_CONFIG, this.Width);
            this.Close();
        }

        /// <summary>
        /// Load thread
        /// </summary>
        private void LoadThread()
        {
            try
            {
                // Constructed on the loader thread, so all later calls into mainWindow must come
                // from this thread or go through its dispatcher.
                this.mainWindow = new MainWindow();
                this.mainWindow.Closing += this.mainWindow_Closing;

                if (this.LoadComplete != null)
                {
                    // This call is synchronous and enters Dispatcher.Run, so it only returns after
                    // the main window's message loop ends.
                    this.LoadComplete();
                }
            }
            catch (Exception ex)
            {
                // Write log
                LogCtrl.WritelogError(ex);

                // The splash belongs to the UI thread, so the message and Close are sent through
                // its dispatcher instead of running here.
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    MessageUtils.ShowMessage(MessageUtils.MessageType.OK, string.Empty, MessageID.MSG_ERROR_MAIN, this.Width);
                    this.Close();

                    return;
                }));
            }
        }

        /// <summary>
        /// Hanlde event on main window closing
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The parameter</param>
        private void mainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // If an earlier handler cancelled the close, the loader thread's loop and the
                // splash are left running.
                if (!e.Cancel)
                {
                    // This runs on the loader thread, so it ends the Dispatcher.Run started in
                    // Splash_LoadComplete and lets that thread finish. The splash is then closed
                    // on its own thread.
                    System.Windows.Threading.Dispatcher.ExitAllFrames();
                    this.Dispatcher.BeginInvoke(new ThreadStart(this.Close));
                }
            }
            catch (Exception ex)
            {
                // Write log
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion MEMBERSHIP
    }
}
