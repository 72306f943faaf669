using System.Collections.Generic;

namespace TELRORIX
{
    /// <summary>
    /// Names shared by the suite: files, folders, registry keys, setting keys, log names and the lists of
    /// supported printer values. A server is never named here: its address is the setting UpdateFileInfo.
    /// </summary>
    public static class Constant
    {
        #region Files and folders
        /// <summary>Separator put between a folder and a file name.</summary>
        public static readonly string PATH_COMBINE = "\\";
        public static readonly string TYPE_INI = ".ini";
        public static readonly string TEMP_TYPE_INI = "_temp.ini";
        public static readonly string PATTERN_SEARCH_INI = "*.ini";
        public static readonly string FILE_EXE = ".exe";
        public static readonly string FILE_TYPE_EXE = ".exe";
        /// <summary>Time stamp that starts a temp file name.</summary>
        public static readonly string FORMAT_DATETIME_TEMP_FILE = "yyyyMMdd.HHmmss.fff";
        /// <summary>State of the update service (AllUsers data folder).</summary>
        public static readonly string SERVICE_FILE = "Service.ini";
        public static readonly string SERVICE_TEMP_FILE = "ServiceTemp.ini";
        /// <summary>Requests of the dashboard to the update service (AllUsers data folder).</summary>
        public static readonly string RENVELIN_REQUEST_FILE = "RENVELINRequest.ini";
        public static readonly string FORMAT_TEMP_FILE_RENVELIN = "RENVELINRequestTemp.ini";
        /// <summary>Folder of the per-module update records.</summary>
        public static readonly string FOLDER_SOFTWARES = "Softwares";
        public static readonly string USER_SETTINGS_FILE = "UserSetting.xml";
        /// <summary>Settings file in the installed folder.</summary>
        public static readonly string SETTING_DPMT_FILE = "RENTAVEX.ini";
        public static readonly string DATA_TEMP_FOLDER = "Temp";
        public static readonly string DATA_TEMP_FOLDER_PRINTER_UPDATE = "PrinterUpdate";
        /// <summary>Vendor library that reads the device id over the network (beside the program).</summary>
        public static readonly string VENDOR_MIB_DLL = "dlls\\VendorMIB.dll";
        #endregion

        #region Registry
        public static readonly string HKEYLOCAL = "SOFTWARE\\Torritix\\Torritix Printer Hub";
        public static readonly string HKEYLOCALWOW6432 = "SOFTWARE\\WOW6432Node\\Torritix\\Torritix Printer Hub";
        public static readonly string InstallLocation = "InstallLocation";
        /// <summary>Standard TCP/IP port of a printer (HKLM), followed by the port name.</summary>
        public static readonly string GET_POST_PRINTER_FROM_REGISTRY = "SYSTEM\\CurrentControlSet\\Control\\Print\\Monitors\\Standard TCP/IP Port\\Ports\\";
        #endregion

        #region Log names
        public static readonly string LOG_CM = "DLDPHCMLogfile";
        public static readonly string LOG_SERVICE = "TALRETIXLogfile";
        public static readonly string LOG_RENVELIN_PRINTER_STATUS = "RENVELINPrinterStatus";
        #endregion

        #region Setting keys
        public static readonly string PRINTER_STATUS_UPDATE_DURATION = "PrinterStatusUpdateDuration";
        public static readonly string PRINTER_STATUS_TIMER_CHECK = "PrinterStatusTimerCheck";
        public static readonly string SETTING_FOLLOW_THEOS_DEFAULT_PRINTER = "FollowTheOSDefaultPrinter";
        public static readonly string SETTING_ALERT_WHEN_PRINTER_ERROR = "SettingAlertWhenPrinterError";
        public static readonly string SETTING_AUTOMATICALLY_CHECK_FOR_UPDATE = "SettingAutomaticallyCheckForUpdate";
        public static readonly string COMMUNITY_NAME = "CommunityName";
        public static readonly string NOTIFY = "NotifyWhenFirmwareUpdateAvailable";
        public static readonly string MODE_SERVICE_WORKING = "ModeServiceWorking";
        public static readonly string DATE_LAST_CHECK = "DateLastCheck";
        public static readonly string LOG_IN = "Login";
        public static readonly string LOG_OFF = "Logoff";
        public static readonly string SERVICE_STATUS = "ServiceStatus";
        public static readonly string SERVICE_STATUS_DOWNLOAD = "ServiceStatusDownload";
        public static readonly string SERVICE_START_FREEZETIME = "ServiceStartFreezeTime";
        public static readonly string COMMAND = "Command";
        public static readonly string LIST_SW_NEED_UPDATE = "ListSWNeedUpdate";
        public static readonly string MODE_WRITE_RENVELIN = "ModeRENVELINWrite";
        public static readonly string SOFTWARE_NAME = "Name";
        public static readonly string CURRENT_VERSION = "CurrentVersion";
        public static readonly string LASTEST_VERSION = "LastestVersion";
        public static readonly string SOFTWARE_HTTP = "Http";
        public static readonly string SOFTWARE_FILE_NAME = "File";
        public static readonly string SOFTWARE_VERIFY = "Verify";
        public static readonly string SOFTWARE_RELEASE_NOTE = "RealeaseNotes";
        public static readonly string SOFTWARE_EXCLUDE = "ListExcludeVersion";
        public static readonly string SOFTWARE_DOWNLOAD_STATUS = "SoftwareStatusDownLoad";
        public static readonly string SOFTWARE_PATH_EXE = "PathEXE";
        /// <summary>Key of the WSD port address and of the printer icon path read by the native library.</summary>
        public static readonly string KEY_IPADDRESS = "IPAddress";
        public static readonly string KEY_ICONPATH = "IconPath";
        /// <summary>Firmware version name used when the server names none.</summary>
        public static readonly string TARGET_FIRMWARE_NAME_NETWORK = "Network";
        #endregion

        #region Values
        public static readonly string SETTING_VALUE_0 = "0";
        public static readonly string SETTING_VALUE_1 = "1";
        public static readonly string TRUE_VALUE = "True";
        public static readonly string FALSE_VALUE = "False";
        public static readonly string SPACE = " ";
        /// <summary>A list of modules is written with SPLIT after each and read back split at CHAR_SPLIT.</summary>
        public static readonly string SPLIT = ";";
        public static readonly char CHAR_SPLIT = ';';
        /// <summary>Joins port and driver (or a name and the user) into one id.</summary>
        public static readonly string SEPERATE_PRINTER_ID = "_";
        /// <summary>Quotes one command-line argument.</summary>
        public static readonly string FORMAT_ARGUMENTS = "\"{0}\"";
        public static readonly string RUNAS = "runas";
        public static readonly string HAS_NO_WINDOW = "The window is missing.";
        public static readonly string MENU_CONTEXT_EXIT = "Exit";
        public static readonly string THREAD_CHECK_PRINTER_STATUS = "ThreadCheckPrinterStatus";
        public static readonly string THREAD_CALL_DASH = "ThreadCallDash";
        public static readonly string THREAD_SERVICE_NAME = "ThreadStartService";
        /// <summary>Milliseconds a balloon stays.</summary>
        public static readonly int TIME_OUT_SHOW_BALOON = 5000;

        /// <summary>Steps of the update service, joined into a trace in the log.</summary>
        public static readonly string SERVICE_SPORTCODE_0 = "0";
        public static readonly string SERVICE_SPORTCODE_1 = "-1";
        public static readonly string SERVICE_SPORTCODE_2 = "-2";
        public static readonly string SERVICE_SPORTCODE_3 = "-3";
        public static readonly string SERVICE_SPORTCODE_4 = "-4";
        public static readonly string SERVICE_SPORTCODE_5 = "-5";
        public static readonly string SERVICE_SPORTCODE_6 = "-6";
        public static readonly string SERVICE_SPORTCODE_7 = "-7";
        public static readonly string SERVICE_SPORTCODE_8 = "-8";
        public static readonly string SERVICE_SPORTCODE_9 = "-9";
        public static readonly string SERVICE_SPORTCODE_10 = "-10";
        public static readonly string SERVICE_SPORTCODE_11 = "-11";
        public static readonly string SERVICE_SPORTCODE_12 = "-12";
        public static readonly string SERVICE_SPORTCODE_13 = "-13";
        public static readonly string SERVICE_SPORTCODE_14 = "-14";
        public static readonly string SERVICE_SPORTCODE_17 = "-17";
        #endregion

        #region Printer values (Printer MIB, IANA charsets)
        /// <summary>IANA charset MIB numbers and, at the same index, their names.</summary>
        public static readonly List<int> lstIANA = new List<int> { 3, 4, 17, 18, 38, 106, 1015, 2025, 2026 };
        public static readonly List<string> lstIANAContent = new List<string> { "US-ASCII", "ISO-8859-1", "Shift_JIS", "EUC-JP", "EUC-KR", "UTF-8", "UTF-16", "GB2312", "Big5" };

        /// <summary>prtAlertGroup values shown to the user.</summary>
        public static readonly List<int> ListAlertGroupUSB = new List<int> { 5, 6, 8, 9, 10, 11, 12, 13, 30 };
        /// <summary>prtAlertCode values shown to the user.</summary>
        public static readonly List<int> ListAlertCodeUSB = new List<int>
        {
            1, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
            501, 502, 503, 504, 505, 506, 507, 508,
            801, 802, 803, 804, 805, 806, 807, 808, 809,
            901, 902, 903, 904, 905, 906, 907,
            1001, 1002, 1003, 1004, 1005,
            1101, 1102, 1103, 1104, 1105, 1106, 1107, 1108, 1109, 1110, 1111, 1112, 1113, 1114, 1115,
            1301, 1302, 1303, 1304
        };
        /// <summary>prtAlertSeverityLevel: other, critical, warning, warningBinaryChangeEvent.</summary>
        public static readonly List<int> ListSeverilyLevelUSB = new List<int> { 1, 3, 4, 5 };
        /// <summary>prtMarkerSuppliesType: toner.</summary>
        public static readonly List<int> ListSuppliesType = new List<int> { 3 };
        public static readonly List<string> ListSuppliesColor = new List<string> { "black", "cyan", "magenta", "yellow" };
        /// <summary>Supply states reported by the vendor library.</summary>
        public static readonly List<int> ListSuplliesStatus = new List<int> { -3, -2, -1, 0, 1, 2 };

        /// <summary>Language of the user manual and its location part.</summary>
        public static readonly Dictionary<string, string> ListLanguageUserManual = new Dictionary<string, string>
        {
            { "en", "us" }, { "fr", "fr" }, { "de", "de" }, { "it", "it" }, { "es", "es" }, { "nl", "nl" },
            { "pt", "br" }, { "da", "dk" }, { "sv", "se" }, { "no", "no" }, { "fi", "fi" }, { "ja", "jp" }
        };
        /// <summary>Country and the language of its supply page.</summary>
        public static readonly Dictionary<string, string> ListLanguageAndLocation = new Dictionary<string, string>
        {
            { "us", "en" }, { "ca", "en" }, { "gb", "en" }, { "fr", "fr" }, { "de", "de" }, { "it", "it" },
            { "es", "es" }, { "nl", "nl" }, { "br", "pt" }, { "dk", "da" }, { "se", "sv" }, { "no", "no" }, { "jp", "ja" }
        };
        #endregion
    }
}
