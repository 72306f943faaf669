/*
 * Runs a single-instance WPF notifier that polls a service status file and, once the service
 * reports a finished installer download, offers each downloaded software package to the user one
 * by one. Program.Main registers a resolver that loads dependent DLLs from embedded resources,
 * checks a per-user named mutex, and either brings the running instance forward or starts the app.
 * MainWindow starts hidden at the bottom-right of the work area and runs a DispatcherTimer whose
 * ticks spawn a thread that reads the service state and may hand off to a System.Timers.Timer that
 * drives the install prompts. The two timers take turns: polling stops while installs are handled
 * and resumes when no failed install is waiting for retry. The button handlers set actionSetup,
 * which the install loop reads after each modal ShowDialog returns.
 */
using System;
using System.Threading;
using System.Windows;
using DLDPHCM.Properties;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using TELRORIX.Common;
using TELRORIX;
using System.Collections.Generic;
using TELRORIX.Entity;
using System.Linq;
using TELRORIX.Communicate;
using TELRORIX.UpdateSW;
using System.Diagnostics;
using TELRORIX.PrinterController;
using IF;
using System.Windows.Threading;
using System.Timers;
using TELRORIX.AsemblyLoader;
using Version = System.Version;

namespace DLDPHCM
{
    /// <summary>
    /// DLDPHCM APP
    /// </summary>
    public partial class App : Application
    {
    }

    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : Window, IDisposable
    {
        #region Field
        /// <summary>
        /// Static and shared; its ModeServiceWorking and ServiceStatusDownload are read only after
        /// ServiceUtils.Read() returns true.
        /// </summary>
        private static readonly ServiceINI service = ServiceINI.Instance; //check from Service.
        private readonly AppSettings m_AppSettings = AppSettings.CreateInstance();
        /// <summary>
        /// The user's last choice in the balloon: btn_Install_Click sets INSTALL and CloseBalloon
        /// sets CANCEL, and the install loop reads it after ShowDialog returns.
        /// </summary>
        private ACTION_SETUP actionSetup = ACTION_SETUP.OTHER;
        private readonly LocalizeHelper localize = new LocalizeHelper();
        /// <summary>
        /// Packages whose install failed, added on the UI thread by the install loop.
        /// GetListSoftwareInstall reuses these objects and then clears the list, and every recheck
        /// clears it too. A non-empty list re-arms the install timer instead of the polling timer.
        /// </summary>
        private List<SoftwareINI> lstSoftware = new List<SoftwareINI>();
        private readonly UpdateSW m_UpdateSw = new UpdateSW();
        /// <summary>
        /// Polling timer, created once in CheckUpdateSlince; stopped while a check or install round
        /// runs.
        /// </summary>
        private DispatcherTimer m_TimerReCheck = null;
        private readonly InitSetting m_InitSetting = new InitSetting();
        private bool m_Disposed;
        /// <summary>
        /// Install retry timer, replaced by a new instance on every CallInstallerFunc call.
        /// </summary>
        private System.Timers.Timer m_CallInstall = null;
        private enum ACTION_SETUP
        {
            INSTALL,
            CANCEL,
            OTHER
        }
        #endregion

        #region Constructor
        /// <summary>
        /// MainWindow
        /// </summary>
        public MainWindow()
        {
            // Localization and config failures are only logged, so the window is still built and
            // polling still starts.
            try
            {
                if (!this.localize.Initialize())
                {
                    LogCtrl.WritelogError(LogMessage.MAIN_WINDOW_INITIALIZE_FAIL);
                }
                if (!this.m_InitSetting.GetAppConfig())
                {
                    LogCtrl.WritelogError(LogMessage.MAIN_WINDOW_GET_APP_CONFIG_FAIL);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            InitializeComponent();
            // Places the window 5 units in from the bottom-right corner of the work area, which
            // excludes the taskbar.
            var w = SystemParameters.WorkArea;
            this.Left = w.Right - this.Width - 5d;
            this.Top = w.Bottom - this.Height - 5d;
            this.txt_Header.Text = LocalizeHelper.Content(LocalizeID.IDS_HEADER);
            this.txt_Content_1.Text = LocalizeHelper.Content(LocalizeID.MSG_SOFTWARE_DOWNLOADED_UP);
            this.txt_Content_2.Text = LocalizeHelper.Content(LocalizeID.MSG_SOFTWARE_DOWNLOADED_DOWN);
            this.btn_Install.Content = LocalizeHelper.Content(LocalizeID.MSG_SOFTWARE_DOWNLOADED_INSTALL);
            // Starts hidden; the window appears only through ShowDialog in the install loop.
            this.Hide();
            // ClearOldLog returns the path of the current log file, which is logged for reference.
            var currentLogFile = LogCtrl.ClearOldLog(Constant.LOG_CM, true);
            LogCtrl.WritelogInfo(LogMessage.MAIN_WINDOW_WRITE_LOG_IN_PATH + currentLogFile);
            this.CheckUpdateSlince();
        }
        #endregion

        #region Methods

        #region Recheck Install
        private void CheckUpdateSlince()
        {
            try
            {
                // Interval comes from Service_TimeReadRequest; an unparsable, zero or negative
                // value gives 3 seconds. For example, "abc" fails TryParse, leaving 0, so 3 s is
                // used, while "10" gives 10 s.
                var timeToCheckUpdate = 0d;
                double.TryParse(this.m_AppSettings.Service_TimeReadRequest, out timeToCheckUpdate);
                if (timeToCheckUpdate <= 0)
                {
                    timeToCheckUpdate = 3;
                }
                this.m_TimerReCheck = new DispatcherTimer();
                this.m_TimerReCheck.Tick += m_TimerReCheck_Tick;
                this.m_TimerReCheck.Start();
                this.m_TimerReCheck.Interval = TimeSpan.FromSeconds(timeToCheckUpdate);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Each tick starts a new named thread, so the file read and the possible installer handoff
        /// stay off the UI thread.
        /// </summary>
        private void m_TimerReCheck_Tick(object sender, EventArgs e)
        {
            var thread = new ThreadStart(this.ReCheckUpdateSlince);
            var task = new Thread(thread) { Name = "ReCheckUpdateSlince" };
            task.Start();
        }
        private void ReCheckUpdateSlince()
        {
            // Stopping first prevents overlapping checks; each path below either restarts the
            // timer or passes control to the install path, which restarts it later.
            if (this.m_TimerReCheck != null)
            {
                this.m_TimerReCheck.Stop();
            }
            // Clearing here means failed installs are remembered only between rounds of the
            // install timer, not across polling rounds.
            this.lstSoftware.Clear();
            if (ServiceUtils.Read())
            {
                var mode = service.ModeServiceWorking;
                // An empty mode counts as "1" only inside this method; CheckValidate compares the
                // raw property.
                if (string.IsNullOrEmpty(mode))
                {
                    mode = "1";
                }
                // Only mode "1" with a finished download hands off to the installer, and the
                // polling timer stays stopped until that path restarts it.
                if (mode == "1" && service.ServiceStatusDownload == "INSTALLER_DOWNLOAD_FINISH")
                {
                    this.CallInstallerFunc();
                    return;
                }
                if (this.m_TimerReCheck != null)
                {
                    this.m_TimerReCheck.Start();
                }
            }
            else
            {
                // A failed read simply resumes polling.
                if (this.m_TimerReCheck != null)
                {
                    this.m_TimerReCheck.Start();
                }
            }
        }
        #endregion
        #region Call Installer
        /// <summary>
        /// Reads the install interval, creates the timer without starting it, and runs the handler
        /// once at once; the handler starts the timer again when a retry is needed. Returns false
        /// only if this setup throws.
        /// </summary>
        private bool CallInstallerFunc()
        {
            bool result;
            try
            {
                double timeToCheckUpdate = 0;
                // An unparsable, zero or negative Service_TimeCallInstall gives 3600 seconds.
                double.TryParse(this.m_AppSettings.Service_TimeCallInstall, out timeToCheckUpdate);
                if (timeToCheckUpdate <= 0)
                {
                    timeToCheckUpdate = 3600;
                }
                // System.Timers.Timer takes milliseconds: 3600 s becomes 3,600,000 ms.
                this.m_CallInstall = new System.Timers.Timer(TimeSpan.FromSeconds(timeToCheckUpdate).TotalMilliseconds);
                this.m_CallInstall.Elapsed += this.m_CallInstall_Elapsed;
                // The handler ignores its arguments, so null is passed for the first direct call.
                this.m_CallInstall_Elapsed(null, null);
                result = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Returns true only when the raw working mode is "1" and both CheckDpmRun and
        /// CheckUserLogin return true. The handler then postpones the install prompts for another
        /// install interval. Both checks are logged before the decision.
        /// </summary>
        private bool CheckValidate()
        {
            var bratevex = this.m_UpdateSw.CheckDpmRun();
            var userlogin = this.m_UpdateSw.CheckUserLogin();
            LogCtrl.WritelogInfo(string.Format(LogMessage.DPM_RUN_AND_USER_LOGIN, bratevex, userlogin));
            LogCtrl.WritelogInfo(string.Format(LogMessage.DLDPHCM_WORKING_MODE, service.ModeServiceWorking));
            // An empty mode makes this false here, unlike in ReCheckUpdateSlince.
            if (service.ModeServiceWorking == "1")
            {
                if (bratevex)
                {
                    if (userlogin)
                    {
                        return true;
                    }
                }
            }
            return false;

        }
        /// <summary>
        /// Runs on a thread-pool thread when the timer fires, or on the recheck thread for the
        /// first call. Window work is therefore queued to the UI thread through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private void m_CallInstall_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (this.m_CallInstall != null)
                {
                    this.m_CallInstall.Stop();
                }
                // Packages the user declined; they are written back with ListExcludeVersion set,
                // which makes GetListSoftwareInstall skip them from then on.
                var lstSoftwareExclude = new List<SoftwareINI>();
                var lstSoftwareInstall = this.GetListSoftwareInstall();//lay cac phan mem chua cai
                // With nothing to offer, control returns to status polling.
                if (lstSoftwareInstall != null && lstSoftwareInstall.Count > 0)
                {
                    // When CheckValidate holds, nothing is shown and the install timer is armed to
                    // try again later.
                    if (this.CheckValidate())
                    {
                        if (this.m_CallInstall != null)
                        {
                            this.m_CallInstall.Start();
                        }
                        return;
                    }
                    // The loop runs asynchronously on the UI thread after this handler has
                    // returned, so the timers are restarted at the end of the loop rather than
                    // here.
                    this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        foreach (var f in lstSoftwareInstall)
                        {
                            this.txt_Header.Text = f.name;
                            // Modal; the choice stored by the button handlers is read only after
                            // this returns.
                            this.ShowDialog();
                            switch (this.actionSetup)
                            {
                                case ACTION_SETUP.INSTALL:
                                    var isInstall = this.InstallSoftware(f);
                                    // If actionSetup reads CANCEL after the install, the package
                                    // is excluded like a declined one; otherwise the install
                                    // result is recorded.
                                    if (this.actionSetup.Equals(ACTION_SETUP.CANCEL))
                                    {
                                        f.ListExcludeVersion = f.LastestVersion;
                                        lstSoftwareExclude.Add(f);
                                    }
                                    else
                                    {
                                        f.StatusSetup = isInstall;
                                        // A failed package is kept for retry, and a successful one
                                        // has its module entry removed through
                                        // SoftwareUtils.DeleteSwIni.
                                        if (!isInstall)
                                        {
                                            this.lstSoftware.Add(f);
                                        }
                                        else
                                        {
                                            SoftwareUtils.DeleteSwIni(f.ModuleID);
                                        }
                                    }
                                    break;
                                case ACTION_SETUP.CANCEL:
                                    // Marking the latest version as excluded keeps this package
                                    // from being offered again once the file is written.
                                    f.ListExcludeVersion = f.LastestVersion;
                                    lstSoftwareExclude.Add(f);
                                    break;
                            }
                        }//for
                        if (lstSoftwareExclude.Count > 0)
                        {
                            SoftwareUtils.WriteAllFiles(lstSoftwareExclude);
                        }
                        // Failures pending means a retry after the install interval; otherwise
                        // polling resumes. Example: of two packages, one fails, so the install
                        // timer restarts and after the default 3600 s the failed one is offered
                        // again.
                        if (this.m_CallInstall != null && this.lstSoftware.Count > 0)
                        {
                            this.m_CallInstall.Start();
                        }
                        else if (this.m_TimerReCheck != null)
                        {
                            this.m_TimerReCheck.Start();
                        }
                    }
                    ));
                }
                else
                {
                    if (this.m_TimerReCheck != null)
                    {
                        this.m_TimerReCheck.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                // After an error the install timer is re-armed; polling is not resumed on this
                // path.
                LogCtrl.WritelogError(ex);
                if (this.m_CallInstall != null)
                {
                    this.m_CallInstall.Start();
                }
            }
        }
        /// <summary>
        /// Builds the list of packages to offer from all stored software entries. It skips entries
        /// whose PathEXE is empty or missing as both a file and a directory, entries not marked
        /// INSTALLER_DOWNLOAD_DONE, and entries with exclusions. The entry matching the app's own
        /// ModuleID is held aside and added last, only if it is newer than the configured
        /// LatestVersion.
        /// </summary>
        private List<SoftwareINI> GetListSoftwareInstall()
        {
            var lstResult = new List<SoftwareINI>();
            // Any exception ends the scan; it is logged and the entries gathered so far are
            // returned.
            try
            {
                // Placeholder replaced when the app's own module is found; it is added later only
                // if its PathEXE is non-empty.
                var swRenvelin = new SoftwareINI();
                var lstDld = SoftwareUtils.ReadAllFiles();
                foreach (var software in lstDld)
                {
                    if (string.IsNullOrEmpty(software.PathEXE)
                        || (!File.Exists(software.PathEXE) && !Directory.Exists(software.PathEXE)))
                    {
                        LogCtrl.WritelogError(string.Format(LogMessage.DLDPHCM_FILE_NOT_FOUND, software.PathEXE));
                        continue;
                    }
                    if (!software.SoftwareStatusDownLoad.Equals("INSTALLER_DOWNLOAD_DONE") ||
                        !string.IsNullOrEmpty(software.ListExcludeVersion))
                    {
                        continue;
                    }
                    // If several entries match the app's module, the last one wins.
                    if (this.SwIsRENVELIN(software.ModuleID)) //check renvelin exist.
                    {
                        swRenvelin = software;
                        continue;
                    }
                    // Reuses the object kept from a failed install, so its StatusSetup carries
                    // over into this round.
                    var isExist = this.lstSoftware.FirstOrDefault(x => x.ModuleID == software.ModuleID);//check dld exist
                    if (isExist != null)
                    {
                        lstResult.Add(isExist);
                    }
                    else
                    {
                        var isExist2 = this.lstSoftware.FirstOrDefault(x => x.ModuleID == software.ModuleID && !x.StatusSetup);
                        if (isExist2 != null)
                        {
                            software.StatusSetup = isExist2.StatusSetup;
                        }
                        lstResult.Add(software);
                    }
                }
                if (!string.IsNullOrEmpty(swRenvelin.PathEXE))
                {
                    // Reloads the configuration before comparing, so LatestVersion is read again.
                    this.m_InitSetting.GetAppConfig();
                    // Example: configured "1.2.0" against entry "1.3.0" adds the module; equal
                    // versions do not.
                    if (IsNeedUpdate(AppSettings.CreateInstance().LatestVersion, swRenvelin.LastestVersion))
                    {
                        lstResult.Add(swRenvelin);
                    }
                }
                // The retry list is emptied after use; reused objects remain in lstResult.
                this.lstSoftware.Clear();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return lstResult;
        }
        /// <summary>
        /// Parses both strings as System.Version and returns true only when current is strictly
        /// older. Null or unparsable input is logged and gives false. Components compare
        /// numerically, so "1.2" against "1.10" returns true because 2 &lt; 10.
        /// </summary>
        public static bool IsNeedUpdate(string current, string lastest)
        {
            try
            {
                var currentVersion = new Version(current.ToString());
                var latestVersion = new Version(lastest.ToString());
                return currentVersion.CompareTo(latestVersion) < 0;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }
        /// <summary>
        /// True when the module ID matches the app's configured ModuleID according to
        /// PrinterUtil.CompareValue.
        /// </summary>
        private bool SwIsRENVELIN(string softwareId)
        {
            var gssIsExist = PrinterUtil.CompareValue(softwareId, this.m_AppSettings.ModuleID);
            if (gssIsExist)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// IsVendorInstall "0" or "2" launches the installer as a process and waits for it. Any
        /// other value goes through SoftwareVendorAPI and returns SiSwUpdate's result. The process
        /// path returns true once the process exits, without reading its exit code, and any
        /// exception gives false.
        /// </summary>
        private bool InstallSoftware(SoftwareINI software)
        {
            try
            {
                if (software.IsVendorInstall.Equals("0") || software.IsVendorInstall.Equals("2"))
                {
                    var processInfo = new ProcessStartInfo();
                    // PathEXE is the installer itself unless the module extracts itself (UpdateSW.ExtraExe).
                    processInfo.FileName = software.ExtractType != "self" ? software.PathEXE : Path.Combine(software.PathEXE, software.ExecDir, software.ExecCom);
                    // Arguments are set only when ExecPar is non-empty.
                    if (!String.IsNullOrEmpty(software.ExecPar))
                    {
                        processInfo.Arguments = software.ExecPar;
                    }
                    processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // Without admin rights the runas verb is used, so Windows asks for elevation.
                    if (!BRATEVEXUtility.GetAdminRight())
                    {
                        processInfo.Verb = Constant.RUNAS;
                    }
                    var process = System.Diagnostics.Process.Start(processInfo);
                    // Blocks the calling thread, here the UI thread, until the installer exits.
                    process.WaitForExit();
                }
                else
                {
                    // Copies the execution settings into a ModuleSw; SiSetVerify is called with
                    // them before SiSwUpdate.
                    var sw = new ModuleSw();
                    sw.ExecCom = software.ExecCom;
                    sw.ExecDir = software.ExecDir;
                    sw.ExecPar = software.ExecPar;
                    sw.ExecLog = software.ExecLog;
                    sw.ExtractPar = software.ExtractPar;
                    sw.ExtractType = software.ExtractType;
                    sw.verify = software.verify;
                    sw.moduleID = software.ModuleID;
                    SoftwareVendorAPI.Current.SiSetVerify(sw);
                    // Passed by reference to SiSwUpdate; the value it holds afterwards is not read
                    // here.
                    var exit = -100;
                    return SoftwareVendorAPI.Current.SiSwUpdate(software.PathEXE, software.ModuleID,ref exit);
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
        /// Hiding is queued, while INSTALL is stored at once, so the choice is already set when the
        /// modal loop returns.
        /// </summary>
        private void btn_Install_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    this.Hide();
                }));
            this.actionSetup = ACTION_SETUP.INSTALL;
        }
        #endregion

        #region Implement Disposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Repeated calls do nothing after the first. The DispatcherTimer is only stopped, while
        /// the System.Timers.Timer is disposed; both references are then cleared.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.m_Disposed)
            {
                return;
            }
            if (disposing)
            {
                if (this.m_TimerReCheck != null)
                {
                    this.m_TimerReCheck.Stop();
                }
                if (this.m_CallInstall != null)
                {
                    this.m_CallInstall.Dispose();
                }
                this.m_CallInstall = null;
                this.m_TimerReCheck = null;
            }
            this.m_Disposed = true;
        }
        #endregion
        #endregion

        #region Event Handling
        /// <summary>
        /// close balloon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseBalloon(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    this.Hide();
                }));
                // Marks the package as declined for the install loop.
                this.actionSetup = ACTION_SETUP.CANCEL;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }
        /// <summary>
        /// Window_MouseLeftButtonDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove lets the borderless window be dragged with the left button; any
                // exception it throws is logged.
                base.OnMouseLeftButtonDown(e);
                DragMove();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion
    }
    /// <summary>
    /// dlg
    /// </summary>
    public partial class MessageInforClose : Window
    {
        /// <summary>
        /// Small confirmation window whose texts are filled in when it loads.
        /// </summary>
        public MessageInforClose()
        {
            this.InitializeComponent();
        }
        private void MessageBoxEx_Loaded(object sender, RoutedEventArgs e)
        {
            // The underscore makes the first letter of the OK text its access key, for example
            // "_OK" for Alt+O.
            var accessKeyPrefix = "_";
            this.tbMsgHeader.Text = LocalizeHelper.Content(MessageID.MSG_CONFIRM_CLOSE_HEADER).Trim();
            this.tbMsgContent.Text = LocalizeHelper.Content(MessageID.MSG_CONFIRM_CLOSE_CONTENT).Trim();
            this.btnLeft.Content = accessKeyPrefix + LocalizeHelper.Content(LocalizeID.IDS_OK).Trim();
        }

        /// <summary>
        /// Closing is the only action; no result is set.
        /// </summary>
        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
    /// <summary>
    /// Entry point: registers the assembly resolver, then enforces a single instance per user.
    /// </summary>
    public class Program
    {
        #region Field
        /// <summary>
        /// Win32 ShowWindow command that restores a minimized window.
        /// </summary>
        private const int SW_RESTORE = 9;
        /// <summary>
        /// Kept in a static field so the named mutex handle stays open for the whole process life.
        /// </summary>
        private static Mutex mutex;
        #endregion

        #region Methods
        /// <summary>
        /// WPF requires the single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Only the six listed exception types are caught and logged; any other exception
            // leaves Main.
            try
            {
                // Registered first so that later code can use the embedded DLLs. The resource name
                // is "<exe assembly name>.DLLsUtility.<simple name>.dll": a request for "Foo,
                // Version=…" from assembly "DLDPHCM" looks for "DLDPHCM.DLLsUtility.Foo.dll".
                // Returning null lets the load fail in the usual way.
                AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                {
                    // For all the dll load automatically
                    // will find for DLL from Stream and Load as normal.

                    // Execution Assembly.
                    var assemName = Assembly.GetExecutingAssembly().GetName().Name;
                    var requestAssString = new AssemblyName(args.Name).Name;
                    var requestAssPath = assemName + ".DLLsUtility." + requestAssString + ".dll";
                    using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(requestAssPath))
                    {
                        if (stream != null)
                        {
                            // Load from Stream.
                            var block = new byte[stream.Length];
                            stream.Read(block, 0, block.Length);
                            return Assembly.Load(block);
                        }
                    }
                    return null;
                };
                // A second launch only brings the existing window to the front and then exits.
                if (IsAlreadyRunning())
                {
                    SwitchToCurrentInstance();
                }
                else
                {
                    // App.Main runs the WPF message loop and returns at shutdown; KillProcess then
                    // ends the process outright, including any threads still running.
                    App.Main();
                    KillProcess();
                }
            }
            catch (ArgumentNullException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (ArgumentException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (FileLoadException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (FileNotFoundException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (BadImageFormatException ex)
            {
                LogCtrl.WritelogError(ex);
            }
            catch (NotImplementedException ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        private static void KillProcess()
        {
            var currentProcess = Process.GetCurrentProcess();
            if (currentProcess != null)
            {
                currentProcess.Kill();
            }
        }

        /// <summary>
        /// Finds another process with the same name and the same executable path that has a main
        /// window, and returns that window's handle. It returns IntPtr.Zero when none is found or
        /// when a check throws, such as MainModule access being denied.
        /// </summary>
        private static IntPtr GetCurrentInstanceWindowHandle()
        {
            var hwnd = IntPtr.Zero;

            try
            {
                var currentProcess = Process.GetCurrentProcess();
                var processes = Process.GetProcessesByName(currentProcess.ProcessName);

                // Loop through the running processes in with the same name
                foreach (var process in processes)
                {
                    // Ignore the current process
                    if (process.Id != currentProcess.Id)
                    {
                        // Make sure that the process is running from the exe file.
                        if (process.MainModule.FileName == currentProcess.MainModule.FileName)
                        {
                            // Return the other process instance.
                            if (process.MainWindowHandle != IntPtr.Zero)
                            {
                                hwnd = process.MainWindowHandle;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return hwnd;
        }
        /// <summary>
        /// Does nothing when no other instance window was found.
        /// </summary>
        private static void SwitchToCurrentInstance()
        {
            var hwnd = GetCurrentInstanceWindowHandle();
            if (hwnd != IntPtr.Zero)
            {
                // Restore window if minimised. Do not restore if already in normal or 
                // maximised window state, since we don't want to change the current state 
                // of the window.
                if (BRATEVEXNativeMethods.IsIconic(hwnd) != 0)
                {
                    BRATEVEXNativeMethods.ShowWindow(hwnd, SW_RESTORE);
                }

                // Set foreground window.
                BRATEVEXNativeMethods.SetForegroundWindow(hwnd);
            }
        }
        /// <summary>
        /// Ensure that the program is only run once.
        /// </summary>
        private static bool IsAlreadyRunning()
        {
            // Get the assembly location of the executing process.
            var curLocation = Assembly.GetExecutingAssembly().Location;
            // The mutex name combines the executable file name, a separator and the user name, so
            // each user gets one instance; the "Global\\" prefix makes the name visible across
            // sessions.
            FileSystemInfo f = new FileInfo(curLocation);
            // Unique identifier preceded by assembly location.
            var uniqueId = f.Name + Constant.SEPERATE_PRINTER_ID + Environment.UserName;

            bool mutexCreated;
            mutex = new Mutex(true, "Global\\" + uniqueId, out mutexCreated);

            // Ownership is released at once, so detection rests on the named mutex existing while
            // this process keeps its handle. A later launch finds it already created and returns
            // true.
            if (mutexCreated)
            { // Release the mutex.
                mutex.ReleaseMutex();
            }
            return !mutexCreated;
        }
        #endregion
    }
}
