/*
 * Runs as a hidden window that polls the default printer's status on a DispatcherTimer and reports
 * its alerts as tray balloon tips. Each tick stops the timer and re-reads settings. Unless alerts
 * are turned off, it then starts a worker thread that lists printers, writes a port-address text
 * file per printer, loads the default printer's vendor DLL to get a status XML, and turns that XML
 * into alert strings. Alerts already shown are kept in an AlertINI history, so repeats are
 * filtered by time before balloons show, and the history is written back afterwards. Notifyicon
 * owns the tray icon and a flag that a balloon click sets to stop the remaining balloons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using TELRORIX.Common;
using TELRORIX;
using TELRORIX.Entity;
using TELRORIX.PrinterController;

namespace DLDPHSTS
{
    public partial class MainWindow : Window
    {
        #region private prop

        /// <summary>
        /// Supplies the poll interval (PrinterStatusUpdateDuration) and the repeat window for
        /// alerts (PrinterStatusTimerCheck).
        /// </summary>
        private readonly AppSettings m_appSettings = AppSettings.CreateInstance();
        private  readonly InitSetting initSetting = new InitSetting();
        private readonly LocalizeHelper localize = new LocalizeHelper();
        private System.Windows.Threading.DispatcherTimer m_timer;
        private readonly MyPrinterCtrl m_myPrinterCtrl = new MyPrinterCtrl();
        /// <summary>
        /// Starts at -1 so the first tick brings it to 0; Checkprinter reloads the app config only
        /// from the second tick on, because the constructor has just loaded it.
        /// </summary>
        private int m_countTick = -1;
        /// <summary>
        /// Captured once at construction; GetLanguageRENVELIN compares it with the current UI
        /// language on each check.
        /// </summary>
        private string m_currentLanguageAndLocation = BRATEVEXUtility.GetGeoInfo();
        /// <summary>
        /// Alert history that is read from and written back to the alert INI on each check;
        /// GetListAlertInfo and ShowAlertInfo both read and change its AlertFileInfor list.
        /// </summary>
        private AlertINI m_alertINI = new AlertINI();
        /// <summary>
        /// Created in the constructor after the settings retry loop; its flag is shared with the
        /// worker thread that runs ShowAlertInfo.
        /// </summary>
        private readonly Notifyicon notify;
        private List<PrinterSetting> m_printerList;
        /// <summary>
        /// Replaced with a fresh PrinterSetting at the start of each check and then with the
        /// matching entry of m_printerList; ShowAlertInfo uses its nameOS as the balloon title.
        /// </summary>
        public static PrinterSetting m_defaultPrinter;

        #endregion

        #region Events

        public delegate void VisibleEventHandler();

        /// <summary>
        /// Subscribed with VisibleIcon just before balloons are shown and raised after the history
        /// is saved.
        /// </summary>
        public event VisibleEventHandler VisibleEvent;

        #endregion

        #region EventMethods

        /// <summary>
        /// Makes the tray icon visible again after CheckPrinterStatus hides it, then removes itself
        /// from VisibleEvent, so each subscription made in a check fires once.
        /// </summary>
        private void VisibleIcon()
        {
            notify.m_notifyIcon.Visible = true;
            VisibleEvent -= VisibleIcon;
        }

        #endregion

        #region peivate Method

        /// <summary>
        /// Hides the window at once, so the app shows only as a tray icon, then sets up
        /// localization and app config, the tray icon, logging and the poll timer, in that order.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Hide();

            bool isSucceeded = false;
            bool isSucceededGetAppConfig = false;

            // At most four passes (i = 0 to 3). Both flags are set true only on the first pass and
            // are cleared by any failing call; the loop breaks when both are still true after a
            // pass, and otherwise waits 2000 ms.
            for (int i = 0; i <= 3; i++)
            {
                if (i == 0)
                {
                    isSucceeded = true;
                    isSucceededGetAppConfig = true;
                }

                if (!localize.Initialize())
                {
                    isSucceeded = false;
                    LogCtrl.WritelogError(LogMessage.LOCALIZE_INITIALIZE_FAIL);
                }

                if (!initSetting.GetAppConfig())
                {
                    isSucceededGetAppConfig = false;
                    LogCtrl.WritelogError(LogMessage.INIT_GET_APPCONFIG_FAIL);
                }

                if (isSucceeded && isSucceededGetAppConfig)
                {
                    break;
                }

                Thread.Sleep(2000);
            }
            // Built after the localize loop, so the tooltip text that InitializeIconNotify reads
            // through LocalizeHelper.Content is fetched after Initialize has been attempted.
            notify = new Notifyicon(this);
            // Clears old logs under the printer-status log name and records the current log name
            // it returns.
            string logName = LogCtrl.ClearOldLog(TELRORIX.Constant.LOG_RENVELIN_PRINTER_STATUS,false);
            LogCtrl.WritelogInfo(LogMessage.WRITE_LOG_IN_PATH + logName);
            string currentPath = BRATEVEXUtility.GetCurrentPathApp("DLDPHSTS.exe");
            LogCtrl.WritelogInfo(String.Format(LogMessage.DLDPHSTS_START_FROM, currentPath));
            string appDataName = BRATEVEXUtility.GetAppDataFolderName();
            // AlertError.ini in the all-users app-data folder is deleted at start, and again on
            // exit in Exit_Click, so alert state from an earlier run does not carry over.
            string fileNameDeletePath = System.IO.Path.Combine(BRATEVEXUtility.GetAllUserPath(appDataName), "AlertError.ini");
            if (!String.IsNullOrEmpty(fileNameDeletePath))
            {
                BRATEVEXUtility.DeleteFileINI(fileNameDeletePath, true);
            }
            LogCtrl.WritelogInfo(String.Format(LogMessage.DLDPHSTS_DELETE_ALERT_INI_FROM, fileNameDeletePath));

            UpdateRecurring();
        }

        /// <summary>
        /// function UpdateRecurring
        /// </summary>
        private void UpdateRecurring()
        {
            Double timeCounter;
            try
            {
                if (String.IsNullOrEmpty(m_appSettings.PrinterStatusUpdateDuration))
                {
                    // Poll interval in seconds: 30 when PrinterStatusUpdateDuration is empty.
                    timeCounter = 30d;
                }
                else
                {
                    // Otherwise the parsed value is used, so "60" gives a tick every 60 seconds. A
                    // non-numeric value throws here and the catch logs it before m_timer is
                    // created, so m_timer stays null and no check runs.
                    timeCounter = Double.Parse(m_appSettings.PrinterStatusUpdateDuration);
                }
                m_timer = new System.Windows.Threading.DispatcherTimer();
                // Update_Tick stops this timer on each tick and the check restarts it when done,
                // so the next tick waits until the check has finished.
                m_timer.Tick += Update_Tick;
                m_timer.Start();
                m_timer.Interval = TimeSpan.FromSeconds(timeCounter);// This will get the interval in seconds
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// function Update_Tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Update_Tick(object sender, object e)
        {
            // Counts ticks; the first tick makes it 0.
            m_countTick++;
            if (m_timer != null)
            {
                // Stopped before the check so that a slow check, which sleeps while balloons show,
                // is not re-entered by later ticks.
                m_timer.Stop();
            }
            Checkprinter();
        }

        /// <summary>
        /// function Checkprinter
        /// </summary>
        private void Checkprinter()
        {
            try
            {
                // Skips the reload on the first tick (m_countTick 0), since the constructor
                // already loaded the config; later ticks pick up config changes.
                if (m_countTick > 0)
                {
                    initSetting.GetAppConfig();
                }
                // A fresh list and default printer are made for each check, so this poll starts
                // without the previous poll's printers.
                m_printerList = new List<PrinterSetting>();

                m_defaultPrinter = new PrinterSetting();

                string AlertWhenPrinterErrorValue = string.Empty;

                // The user setting takes precedence; the app-wide setting is used only when the
                // user value is empty.
                AlertWhenPrinterErrorValue = UserSettings.Instance.SettingAlertWhenPrinterError;
                if (string.IsNullOrEmpty(AlertWhenPrinterErrorValue))
                {
                    AlertWhenPrinterErrorValue = AppSettings.CreateInstance().SettingAlertWhenPrinterError;
                }

                // No check runs when GetUserName returns true for the configured process name,
                // when neither level has an alert setting, or when the setting equals
                // SETTING_VALUE_0. The timer is restarted here because no worker thread will
                // restart it.
                if (BRATEVEXUtility.GetUserName(AppSettings.CreateInstance().ProcessName) || string.IsNullOrEmpty(AlertWhenPrinterErrorValue) || AlertWhenPrinterErrorValue.Equals(TELRORIX.Constant.SETTING_VALUE_0))
                {
                    if (m_timer != null)
                    {
                        m_timer.Start();
                    }
                    return;
                }

                // get list printer USB
                if (!PrinterUtil.GetListPrinterUSB())
                {
                    LogCtrl.WritelogInfo(LogMessage.MODE_USB_IS_EMPTY);
                }

                // The status query and the balloon display run on this named worker thread, so the
                // dispatcher thread that owns the timer is not blocked; CheckPrinterStatus
                // restarts the timer itself.
                Thread thread = new Thread(CheckPrinterStatus);
                thread.Name = TELRORIX.Constant.THREAD_CHECK_PRINTER_STATUS;
                thread.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                // Restarts polling after a failure in this method, since no worker thread was
                // started to restart it.
                if (m_timer != null)
                {
                    m_timer.Start();
                }
            }
        }

        /// <summary>
        /// function CheckPrinterSatus
        /// </summary>
        private void CheckPrinterStatus()
        {
            try
            {
                // Clears any earlier balloon click so that ShowAlertInfo in this run shows its
                // full list until a new click.
                notify.flag = false;
                // The port-address folder is removed and rebuilt on each check, so it holds files
                // only for printers listed now.
                BRATEVEXUtility.DeleteIPAddressFolder();

                // Fills m_printerList in place through the ref parameter.
                m_myPrinterCtrl.LoadPrinterName(ref m_printerList, false);

                if (m_printerList.Count > 0)
                {
                    //create file ip address.
                    string pathFolder = BRATEVEXUtility.CreatePathIPAddressFolder();
                    // For each printer a file named nameOS + ".txt" is written with its port
                    // address; for example, a printer named "Office" gets Office.txt. If
                    // getPortAddress leaves the address empty, an empty file is written. A failed
                    // write is logged and the loop moves on to the next printer.
                    if (BRATEVEXUtility.CreateIPAddressFolder(pathFolder))
                    {
                        string nameTxtFile;
                        string fileTxt;
                        string ipAddress = string.Empty; 
                        foreach (PrinterSetting item in m_printerList)
                        {
                            nameTxtFile = item.nameOS + ".txt";
                            fileTxt = Path.Combine(pathFolder, nameTxtFile);
                            ipAddress = string.Empty;
                            PrinterUtil.getPortAddress(ref ipAddress, item);
                            try
                            {
                                // write file
                                System.IO.File.WriteAllText(fileTxt, ipAddress);
                            }
                            catch (Exception ex)
                            {
                                LogCtrl.WritelogError(ex);
                            }
                        }
                    }

                    // If no listed printer matches the default name, m_defaultPrinter stays the
                    // empty PrinterSetting made in Checkprinter and is still passed to GetAlertDes
                    // below.
                    string defaultPrinterName = string.Empty;
                    m_myPrinterCtrl.GetDefaultPrinterOnListCtrl(m_printerList, ref defaultPrinterName);

                    foreach (PrinterSetting printer in m_printerList)
                    {
                        if (PrinterUtil.CompareValue(printer.nameOS, defaultPrinterName))
                        {
                            m_defaultPrinter = printer;
                            break;
                        }
                    }

                    PrinterInforINI infor;
                    // Copies the firmware version list and vendor DLL name from each model's INI
                    // entry, keeping the existing values where the INI has none; GetAlertDes needs
                    // vendorDLL to find the DLL.
                    foreach (PrinterSetting printer in m_printerList)
                    {
                        //Get infor from ini file
                        infor = PrinterUtil.GetInforPrinterFromINI(printer.PrinterModelName);
                        if (infor != null)
                        {
                            if (infor.firmwareVersionNameList != null)
                            {
                                printer.firmwareVersionNameList = infor.firmwareVersionNameList;
                            }

                            if (!string.IsNullOrEmpty(infor.vendorDLL))
                            {
                                printer.vendorDLL = infor.vendorDLL;
                            }
                        }
                    }
                    // Loads the saved alert history: the printer it belongs to and when each alert
                    // was last shown.
                    m_alertINI = new AlertINI();
                    AlertInformation.ReadAlert(ref m_alertINI);

                    LogCtrl.WritelogInfo(String.Format(LogMessage.DEFAULT_PRINTER_NAME,
                                                          m_defaultPrinter.nameOS,
                                                          m_defaultPrinter.vendorDLL
                                                         )
                                          );
                    LogCtrl.WritelogInfo(String.Format(LogMessage.ALERT_ERROR_PRINTER_NAME,
                                                          m_alertINI.PrinterName, 
                                                          m_alertINI.IsShowSettingAlert, 
                                                          m_alertINI.AlertCount
                                                         )
                                          );

                    // Only the default printer is queried. A false result, meaning no alerts or
                    // any failed step, deletes the alert INI so the history is cleared.
                    if (GetAlertDes(ref m_defaultPrinter))
                    {
                        if (m_defaultPrinter.AlertDescription != null && m_defaultPrinter.AlertDescription.Count > 0)
                        {
                            VisibleEvent += VisibleIcon;
                            List<AlertCodeString> lstAlert = m_defaultPrinter.AlertDescription;
                            List<AlertCodeString> lstShowAlert = null;
                            WriteLogInforOfListAlert(lstAlert);

                            // History kept for a different printer is discarded and every current
                            // alert is shown; for the same printer, only the alerts that pass
                            // GetListAlertInfo are shown.
                            if (!PrinterUtil.CompareValue(m_alertINI.PrinterName, m_defaultPrinter.nameOS))
                            {
                                BRATEVEXUtility.DeleteFileINI(AlertInformation.m_alert, true);
                                m_alertINI = new AlertINI();
                                m_alertINI.PrinterName = m_defaultPrinter.nameOS;
                                lstShowAlert = lstAlert;
                            }
                            else
                            {
                                lstShowAlert = GetListAlertInfo(lstAlert);
                            }

                            // Logs nothing, since isShowLog is false; the later call with the
                            // default true logs the history after ShowAlertInfo has updated it.
                            WriteLogInforOfListAlertINI(m_alertINI.AlertFileInfor, false);
                            WriteLogInforOfListAlert(lstShowAlert, true);
                            ShowAlertInfo(lstShowAlert);
                            WriteLogInforOfListAlertINI(m_alertINI.AlertFileInfor);
                            // Saved after ShowAlertInfo so that the refreshed times and new
                            // entries are there for the next check's filtering.
                            AlertInformation.WriteAlert(m_alertINI);
                            // The icon is hidden, then shown again by raising VisibleEvent, which
                            // runs the VisibleIcon handler subscribed above.
                            notify.m_notifyIcon.Visible = false;
                            if (VisibleEvent != null)
                            {
                                VisibleEvent();
                            }
                        }
                    }
                    else
                    {
                        BRATEVEXUtility.DeleteFileINI(AlertInformation.m_alert, true);
                    }
                }
                else
                {
                    // When no printers are found, the alert history file is deleted.
                    BRATEVEXUtility.DeleteFileINI(AlertInformation.m_alert, true);
                }

                /*re start timer*/
                if (m_timer != null)
                {
                    // Restarted only after the balloons and file writes are done, so the next
                    // interval counts from the end of this check.
                    m_timer.Start();
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                if (m_timer != null)
                {
                    m_timer.Start();
                }
            }
        }
        /// <summary>
        /// GetAlertDes when printer error.
        /// </summary>
        /// <param name="printer"></param> (<see cref="PrinterSetting"/>)
        /// <returns></returns> (bool)
        private bool GetAlertDes(ref PrinterSetting printer)
        {
            // Loads the printer's vendor DLL, points it at the printer, sets a community name when
            // needed, and sets the language. It then asks the DLL to write a status XML and
            // converts that XML to alert strings; each failed step logs and returns false. The
            // handle is declared outside the try so the finally can free it on every return path.
            IntPtr dllLib = IntPtr.Zero;
            try
            {
                // The DLL is looked up in the dlls subfolder of the app folder; a vendorDLL of
                // "abc.dll" gives dlls\abc.dll.
                string pathDll = BRATEVEXUtility.GetCurrentPathApp("dlls\\" + printer.vendorDLL);
                dllLib = LoadDynamicDLL.LoadDll(pathDll, false);
                if (dllLib == IntPtr.Zero)
                {
                    LogCtrl.WritelogError(LogMessage.LOAD_DLL_PRINTER_INPUT + printer.vendorDLL);
                    LogCtrl.WritelogError(LogMessage.LOAD_DYNAMIC_PRINTER_DLL_FAIL);
                    return false;
                }

                IntPtr pAddressOfFunctionToSetPrinterName = BRATEVEXNativeMethods.GetProcAddress(dllLib, LoadDynamicDLL.APIPiSetTargetPrinter);
                if (pAddressOfFunctionToSetPrinterName == IntPtr.Zero)
                {
                    LogCtrl.WritelogError(LogMessage.MAIN_WINDOW_SET_TARGET_FAIL);
                    return false;
                }
                LoadDynamicDLL.PiSetTargetPrinter FunctionSetTargetPrinter = (LoadDynamicDLL.PiSetTargetPrinter)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionToSetPrinterName, typeof(LoadDynamicDLL.PiSetTargetPrinter));
                // Each DLL call here signals success by returning 1; any other value is treated as
                // a failure.
                int result = FunctionSetTargetPrinter(printer.nameOS);
                if (result != 1)
                {
                    LogCtrl.WritelogError(LogMessage.MAIN_WINDOW_SET_TARGET_INPUT + printer.nameOS);
                    LogCtrl.WritelogError(LogMessage.MAIN_WINDOW_FUNCTION_SET_TARGET_FAIL);
                    return false;
                }

                // Runs only where IsNeedSetCommunity returns true for the connection mode and
                // model. It uses the last saved community name for this driver and port, or the
                // app-wide CommunityName when none is saved.
                if (BRATEVEXUtility.IsNeedSetCommunity(printer.modeConnect, printer.PrinterModelName))
                {
                    UpdateFWInfomation fw = new UpdateFWInfomation();
                    fw.driverName = printer.driverName;
                    fw.portName = printer.portName;
                    LastCheckInfor infor = new LastCheckInfor();
                    PrinterUtil.GetLastCheck(fw, ref infor);
                    if (string.IsNullOrEmpty(infor.communityName))
                    {
                        infor.communityName = AppSettings.CreateInstance().CommunityName;
                    }
                    IntPtr pAddressOfFunctionSetCommunity = BRATEVEXNativeMethods.GetProcAddress(dllLib, LoadDynamicDLL.APIPiSetCommunityName);
                    if (pAddressOfFunctionSetCommunity == IntPtr.Zero)
                    {
                        LogCtrl.WritelogError("PrinterUtil/GetDeviceUniqueID/pAddressOfFunctionSetCommunity fail");
                        return false;
                    }
                    LoadDynamicDLL.PiSetCommunityName FunctionSetCommunity = (LoadDynamicDLL.PiSetCommunityName)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionSetCommunity, typeof(LoadDynamicDLL.PiSetCommunityName));
                    int funcResult = FunctionSetCommunity(infor.communityName);
                    if (funcResult != 1)
                    {
                        LogCtrl.WritelogError("PrinterUtil/GetDeviceUniqueID/FunctionSetCommunity fail with communityName: " + infor.communityName);
                        return false;
                    }
                }

                //get address function PiSetLanguage
                IntPtr pAddressOfFunctionSetLanguage = BRATEVEXNativeMethods.GetProcAddress(dllLib, LoadDynamicDLL.APIPiSetLanguage);
                if (pAddressOfFunctionSetLanguage == IntPtr.Zero)
                {
                    LogCtrl.WritelogError(LogMessage.MAIN_WINDOW_SETTING_LANGUAGE_FAIL);
                    return false;
                }
                LoadDynamicDLL.PiSetLanguage FunctionSetLanguage = (LoadDynamicDLL.PiSetLanguage)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionSetLanguage, typeof(LoadDynamicDLL.PiSetLanguage));
                string languageGeo = GetLanguageRENVELIN();
                // If the DLL rejects the language, it falls back to "en-US"; the result of that
                // second call is not checked, so the query continues either way.
                int resutlSetLanguage = FunctionSetLanguage(languageGeo);
                if (resutlSetLanguage != 1)
                {
                    FunctionSetLanguage("en-US");
                }

                //get address function PiGetPrinterStatus
                IntPtr pAddressOfFunctionGetPrinterStatus = BRATEVEXNativeMethods.GetProcAddress(dllLib, LoadDynamicDLL.APIPiGetPrinterStatus);
                if (pAddressOfFunctionGetPrinterStatus == IntPtr.Zero)
                {
                    LogCtrl.WritelogError(LogMessage.MAIN_WINDOW_GET_PRINTER_STATUS_FAIL);
                    return false;
                }
                LoadDynamicDLL.PiGetPrinterStatus FunctionGetPrinterStatus = (LoadDynamicDLL.PiGetPrinterStatus)Marshal.GetDelegateForFunctionPointer(pAddressOfFunctionGetPrinterStatus, typeof(LoadDynamicDLL.PiGetPrinterStatus));
                // The file name is the status prefix, then the current time in
                // MAIN_WINDOW_FORMAT_DATE, then the XML extension, inside the log temp folder, so
                // each check writes a new file.
                string fileNamePrinterStatus = LogMessage.MAIN_WINDOW_CONST_PRINTER_STATUS+ DateTime.Now.ToString(LogMessage.MAIN_WINDOW_FORMAT_DATE) + LogMessage.MAIN_WINDOW_CONST_XML_EXTEND;
                string filePathPrinterStatus = LogCtrl.m_pathTempFolder + fileNamePrinterStatus;
                LogCtrl.WritelogInfo(LogMessage.MAIN_WINDOW_FILE_PRINTER_STATUS + fileNamePrinterStatus);
                if (FunctionGetPrinterStatus(filePathPrinterStatus) != 1)
                {
                    LogCtrl.WritelogError(LogMessage.DLDPHSTS_GET_PRINTER_STATUS_FAIL);
                    return false;
                }

                // The DLL has written the status to that file; it is deserialized into
                // PrinterStatusProperties, and null means the XML could not be read.
                PrinterStatusProperties pStatusFromDll = BRATEVEXUtility.ConvertXmlToObject<PrinterStatusProperties>(filePathPrinterStatus);
                if (pStatusFromDll == null)
                {
                    LogCtrl.WritelogError(LogMessage.DLDPHSTS_CONVERT_FILE_XML_ERROR);
                    return false;
                }
                List<AlertCodeString> AlertDes = new List<AlertCodeString>();
                bool hasAlerts = PrinterUtil.GetAlertDescription(pStatusFromDll, ref AlertDes);
                // The printer is marked as in error only when GetAlertDescription reports alerts
                // and the list is non-empty.
                if (hasAlerts && AlertDes.Count > 0)
                {
                    printer.AlertDescription = AlertDes;
                    printer.deviceStatus = (Int32)EnumDeviceStatus.deviceStatusError;                    
                }
                // The return value depends only on the list count. The caller also checks
                // AlertDescription, which is set only in the branch above, before showing
                // anything.
                return AlertDes.Count != 0;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                /*
                 *Unload DPMUC dll
                 *Free dll with API
                 */
                LoadDynamicDLL.FreeDLL(ref dllLib);
            }
        }

        #endregion

        #region function log

        /// <summary>
        /// GetLanguageRENVELIN
        /// </summary>
        /// <returns></returns>
        private string GetLanguageRENVELIN()
        {
            // Returns the geo string when its language part matches the current UI language,
            // otherwise "en-US". For example, "ja-JP" with CurrentLanguages "ja" gives "ja-JP",
            // and with "fr" gives "en-US". A null geo string throws inside the try and also gives
            // "en-US".
            string result = "en-US";
            try
            {
                string[] language = m_currentLanguageAndLocation.Split('-');
                if (language[0].Equals(LocalizeHelper.CurrentLanguages))
                {
                    result = m_currentLanguageAndLocation;
                }
            }
            catch
            {
                /* do nothing*/
            }
            return result;
        }

        /// <summary>
        /// Write Log List Alert
        /// </summary>
        /// <param name="lstAlert"></param>
        /// <param name="logShowBallon"></param>
        private void WriteLogInforOfListAlert(List<AlertCodeString> lstAlert, bool logShowBallon = false)
        {
            // Logs each non-empty alert string: in the shown-balloon format when logShowBallon is
            // true, otherwise in the from-printer format. A null or empty list logs nothing.
            try
            {
                if (lstAlert != null && lstAlert.Count > 0)
                {
                    foreach (AlertCodeString alertCodeString in lstAlert)
                    {
                        if (!String.IsNullOrEmpty(alertCodeString.AlertString))
                        {
                            if (logShowBallon)
                            {
                                LogCtrl.WritelogInfo(String.Format(LogMessage.DLDPHSTS_LIST_ALERT_SHOW_BALLON,
                                                                        alertCodeString.AlertString
                                                                       )
                                                     );
                            }
                            else
                            {
                                LogCtrl.WritelogInfo(String.Format(LogMessage.DLDPHSTS_LIST_ALERT_FROM_PRINTER,
                                                                       alertCodeString.AlertString
                                                                       )  
                                                     );
                            }
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Logs each history entry that has a description, together with its last-check time; with
        /// isShowLog false it writes nothing.
        /// </summary>
        private void WriteLogInforOfListAlertINI(List<AlertFileInformation> lstAlert, bool isShowLog = true)
        {
            try
            {
                if (lstAlert != null && lstAlert.Count > 0)
                {
                    foreach (AlertFileInformation alertCodeString in lstAlert)
                    {
                        if (!String.IsNullOrEmpty(alertCodeString.AlertDescription))
                        {
                            if (isShowLog)
                            {
                                LogCtrl.WritelogInfo(String.Format(LogMessage.DLDPHSTS_LIST_ALERT_INI,
                                                                       alertCodeString.AlertDescription,
                                                                       alertCodeString.TimeLastCheck
                                                                      )
                                                    );
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// Show alert infor (Boollon).
        /// </summary>
        /// <param name="lstAlert"></param>
        private void ShowAlertInfo(List<AlertCodeString> lstAlert)
        {
            // Shows one balloon for each non-empty alert, in order, and records each in the
            // history. After each balloon it pauses TIME_OUT_SHOW_BALOON milliseconds so the
            // balloons do not replace one another.
            try
            {
                if (lstAlert != null && lstAlert.Count > 0)
                {
                    foreach (AlertCodeString alertCodeString in lstAlert)
                    {
                        // notify.flag is set by CallDash when the user clicks a balloon; the
                        // remaining alerts are then skipped for this check.
                        if (notify.flag)
                        {
                            break;
                        }

                        if (!String.IsNullOrEmpty(alertCodeString.AlertString))
                        {
                            AlertFileInformation objAlert = new AlertFileInformation();
                            objAlert.AlertDescription = alertCodeString.AlertString;
                            // Each shown alert is stamped with the current time, which
                            // GetListAlertInfo later checks against PrinterStatusTimerCheck.
                            objAlert.TimeLastCheck = DateTime.Now.ToString();
                            bool isInHistory = false;
                            // isInHistory becomes true when the alert already has a history entry.
                            // That entry's time is refreshed instead of a duplicate being added.
                            foreach (AlertFileInformation item in m_alertINI.AlertFileInfor)
                            {
                                if (PrinterUtil.CompareValue(objAlert.AlertDescription, item.AlertDescription))
                                {
                                    item.TimeLastCheck = objAlert.TimeLastCheck;
                                    isInHistory = true;
                                    break;
                                }
                            }

                            if (!isInHistory)
                            {
                                m_alertINI.AlertFileInfor.Add(objAlert);
                            }

                            m_alertINI.IsShowSettingAlert = "OFF";
                            notify.m_notifyIcon.ShowBalloonTip(TELRORIX.Constant.TIME_OUT_SHOW_BALOON,
                                m_defaultPrinter.nameOS,
                                alertCodeString.AlertString,
                                ToolTipIcon.Error);

                            // Reset before the pause, so a click during this balloon's display
                            // sets it again and stops the loop at the next alert.
                            notify.flag = false;
                            Thread.Sleep(TELRORIX.Constant.TIME_OUT_SHOW_BALOON);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// GetListAlertInfo when same printer visible = OFF
        /// </summary>
        /// <param name="lstAlert"></param>
        /// <returns></returns>
        private List<AlertCodeString> GetListAlertInfo(List<AlertCodeString> lstAlert)
        {
            // Picks which current alerts to show for the same printer and trims the history to the
            // alerts still being reported.
            List<AlertCodeString> result = new List<AlertCodeString>();
            List<AlertFileInformation> lstAlertCheck = new List<AlertFileInformation>();
            bool isNeedAdd = true;
            try
            {
                foreach (AlertCodeString alertCodeString in lstAlert)
                {
                    isNeedAdd = true;

                    if (!String.IsNullOrEmpty(alertCodeString.AlertString))
                    {
                        foreach (AlertFileInformation item in m_alertINI.AlertFileInfor)
                        {
                            if (!String.IsNullOrEmpty(item.AlertDescription))
                            {
                                if (PrinterUtil.CompareValue(alertCodeString.AlertString, item.AlertDescription))
                                {
                                    // An alert that is already in the history is shown only when
                                    // CheckDurationTime returns true for its last-check time and
                                    // PrinterStatusTimerCheck; its entry is kept either way.
                                    if (PrinterUtil.CheckDurationTime(item.TimeLastCheck, m_appSettings.PrinterStatusTimerCheck))
                                    {
                                        result.Add(alertCodeString);
                                    }
                                    lstAlertCheck.Add(item);
                                    isNeedAdd = false;
                                    break;
                                }                                
                            }
                        }

                        // An alert with no history entry is always shown.
                        if (isNeedAdd)
                        {
                            result.Add(alertCodeString);
                        }
                    }
                }

                // History entries for alerts no longer reported are dropped and the INI is
                // deleted, to be rewritten later by WriteAlert. For example, with history {A, B}
                // and current alerts {A, C}: A is kept and shown only if its time check passes, C
                // is shown as new, and B is dropped. The history becomes {A}, and ShowAlertInfo
                // adds C when it shows it.
                if (m_alertINI.AlertFileInfor.Count != lstAlertCheck.Count)
                {
                    m_alertINI.AlertFileInfor.Clear();
                    m_alertINI.AlertFileInfor =  lstAlertCheck;
                    BRATEVEXUtility.DeleteFileINI(AlertInformation.m_alert, true);
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            // If an exception occurs, the alerts collected up to that point are returned.
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Wraps the WinForms tray icon for the hidden main window: it adds an Exit context menu and
    /// handles balloon clicks by saving a user setting and launching the configured process.
    /// </summary>
    public class Notifyicon
    {
          
        /// <summary>
        /// Kept so that Exit_Click can close the window.
        /// </summary>
        private readonly Window m_window;
        /// <summary>
        /// m_notifyIcon
        ///  </summary>
        public NotifyIcon m_notifyIcon;
        /// <summary>
        /// Set true by CallDash on a balloon click and read by ShowAlertInfo on the worker thread
        /// to stop showing balloons; CheckPrinterStatus and ShowAlertInfo set it back to false.
        /// </summary>
        public bool flag = false;
        /// <summary>
        /// Set true together with flag when a balloon is clicked.
        /// </summary>
        public bool isNeedToSend = false;

        /// <summary>
        ///  Constructor Notify
        /// </summary>
        /// <param name="window"></param>
        public Notifyicon(Window window)
        {
            try
            {   
                // Debug.Assert checks only in debug builds.
                Debug.Assert(!(window == null), TELRORIX.Constant.HAS_NO_WINDOW);
                m_window = window;
                InitializeIconNotify();
			}
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }

        /// <summary>
        ///   Create icon notifi
        ///    </summary>
        private void InitializeIconNotify()
        {
            /*Create menu*/
            try
            {
                // Returns early if an icon already exists, so a second tray icon is not created.
                if (m_notifyIcon != null)
                {
                    return;
                }

                ContextMenuStrip menuExit = new ContextMenuStrip();
                ToolStripMenuItem itemExit = new ToolStripMenuItem() { Text = TELRORIX.Constant.MENU_CONTEXT_EXIT };
                itemExit.Click += Exit_Click;
                menuExit.Items.Add(itemExit);

                m_notifyIcon = new NotifyIcon();
                // The tray icon uses the icon of the running executable.
                Icon notifyIcon = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
                m_notifyIcon.Icon = notifyIcon;
                m_notifyIcon.Text = LocalizeHelper.Content(LocalizeID.IDS_NOTIFY_TITLE_DPM_STATUS);
                m_notifyIcon.ContextMenuStrip = menuExit;
                // Visible from creation; CheckPrinterStatus hides it and shows it again around the
                // balloon display.
                m_notifyIcon.Visible = true;
                m_notifyIcon.BalloonTipClicked += Click_Notify;
			}
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Click_Notify
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_Notify(object sender, EventArgs e)
        {
            try
            {
                // Sets NeedShowAlertInPrinterDialog to SETTING_VALUE_1 and saves it to the XML
                // file before the process is launched.
                UserSettings.Instance.NeedShowAlertInPrinterDialog = TELRORIX.Constant.SETTING_VALUE_1;
                UserSettings.SaveXMLFile(false);

                // The launch runs on its own named thread so that the click handler returns at
                // once.
                Thread thread = new Thread(CallDash);
                thread.Name = TELRORIX.Constant.THREAD_CALL_DASH;
                thread.Start();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
        /// <summary>
        /// run dash
        /// </summary>
        private void CallDash()
        {
            try
            {
                // Setting flag stops ShowAlertInfo's balloon loop at its next alert.
                flag = true;
                isNeedToSend = true;
                // Runs ProcessName + FILE_TYPE_EXE from the app folder; this is the same process
                // name that Checkprinter passes to GetUserName.
                string path = BRATEVEXUtility.GetCurrentPathApp(AppSettings.CreateInstance().ProcessName + TELRORIX.Constant.FILE_TYPE_EXE);
                PrinterUtil.RunExe(path);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        ///  Exit_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Exit_Click(object sender, EventArgs e)
        {
            try
            {
                // The icon is hidden and disposed before the window closes so that it does not
                // remain in the tray.
                if (m_notifyIcon != null)
                {
                    m_notifyIcon.Visible = false;
                    m_notifyIcon.Dispose();
                    m_notifyIcon = null;
                }

                m_window.Close();
                // Repeats the startup cleanup: removes the IP-address folder and AlertError.ini,
                // then logs a normal exit.
                BRATEVEXUtility.DeleteIPAddressFolder();
                string appDataName = BRATEVEXUtility.GetAppDataFolderName();
                string fileNameDeletePath = System.IO.Path.Combine(BRATEVEXUtility.GetAllUserPath(appDataName), "AlertError.ini");
                if (!String.IsNullOrEmpty(fileNameDeletePath))
                {
                    BRATEVEXUtility.DeleteFileINI(fileNameDeletePath, true);
                }
                LogCtrl.WritelogInfo(String.Format(LogMessage.DLDPHSTS_DELETE_ALERT_FROM, fileNameDeletePath));
                LogCtrl.WritelogInfo(LogMessage.DLDPHSTS_END_NORMAL);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }
    }
}
