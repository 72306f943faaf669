/*
 * All members are static readonly fields of one static class, so they are set once, when the class
 * is first used, and cannot be reassigned. The lists and dictionaries themselves can still be
 * changed by any code that reaches them. Several collections are read in pairs and stay correct
 * only while their order matches: lstIANA with lstIANAContent by index, MAPPING_COLUMN with
 * MAPPING_COLUMN_HEADER by index, and MAPPINGEXTENSION with MAPPINGTYPE in opposite directions. In
 * the shown code, DATA_TEMP_FOLDER names the folder that holds the status XML,
 * FORMAT_DATETIME_TEMP_FILE stamps that file, and TARGET_FIRMWARE_NAME_NETWORK is the default
 * firmware part.
 */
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
        /// <summary>
        /// Appended to a base name, these give for example "Service.ini" and "Service_temp.ini".
        /// The temp suffix replaces the whole ".ini" ending rather than following it.
        /// </summary>
        public static readonly string TYPE_INI = ".ini";
        public static readonly string TEMP_TYPE_INI = "_temp.ini";
        /// <summary>
        /// Used as a Directory.GetFiles pattern, a three-letter extension such as "*.ini" also
        /// matches longer extensions that start with those letters.
        /// </summary>
        public static readonly string PATTERN_SEARCH_INI = "*.ini";
        /// <summary>
        /// Both fields hold ".exe", so either name gives the same text.
        /// </summary>
        public static readonly string FILE_EXE = ".exe";
        public static readonly string FILE_TYPE_EXE = ".exe";
        /// <summary>Time stamp that starts a temp file name.</summary>
        public static readonly string FORMAT_DATETIME_TEMP_FILE = "yyyyMMdd.HHmmss.fff";
        /// <summary>State of the update service (AllUsers data folder).</summary>
        public static readonly string SERVICE_FILE = "Service.ini";
        /// <summary>
        /// A bare file name with no folder; a path must be joined to it before use.
        /// </summary>
        public static readonly string SERVICE_TEMP_FILE = "ServiceTemp.ini";
        /// <summary>Requests of the dashboard to the update service (AllUsers data folder).</summary>
        public static readonly string RENVELIN_REQUEST_FILE = "RENVELINRequest.ini";
        /// <summary>
        /// A bare file name, like RENVELIN_REQUEST_FILE, with no folder part.
        /// </summary>
        public static readonly string FORMAT_TEMP_FILE_RENVELIN = "RENVELINRequestTemp.ini";
        /// <summary>Folder of the per-module update records.</summary>
        public static readonly string FOLDER_SOFTWARES = "Softwares";
        /// <summary>
        /// Unlike the INI names around it, this settings file is XML.
        /// </summary>
        public static readonly string USER_SETTINGS_FILE = "UserSetting.xml";
        /// <summary>Settings file in the installed folder.</summary>
        public static readonly string SETTING_DPMT_FILE = "RENTAVEX.ini";
        /// <summary>
        /// LogCtrl.m_pathTempFolder builds its folder from this name under the user path. CallXml
        /// writes each status XML there and deletes it afterwards.
        /// </summary>
        public static readonly string DATA_TEMP_FOLDER = "Temp";
        /// <summary>
        /// Folder names carry no separator, so PATH_COMBINE or Path.Combine must join them to a
        /// parent.
        /// </summary>
        public static readonly string DATA_TEMP_FOLDER_PRINTER_UPDATE = "PrinterUpdate";
        /// <summary>Vendor library that reads the device id over the network (beside the program).</summary>
        public static readonly string VENDOR_MIB_DLL = "dlls\\VendorMIB.dll";
        #endregion

        #region Registry
        /// <summary>
        /// The second path lies under WOW6432Node, where 64-bit Windows shows the HKLM SOFTWARE
        /// keys of 32-bit programs, so the install record may sit under either path.
        /// </summary>
        public static readonly string HKEYLOCAL = "SOFTWARE\\Torritix\\Torritix Printer Hub";
        public static readonly string HKEYLOCALWOW6432 = "SOFTWARE\\WOW6432Node\\Torritix\\Torritix Printer Hub";
        /// <summary>
        /// Name of the value read under either registry path above.
        /// </summary>
        public static readonly string InstallLocation = "InstallLocation";
        /// <summary>Standard TCP/IP port of a printer (HKLM), followed by the port name.</summary>
        public static readonly string GET_POST_PRINTER_FROM_REGISTRY = "SYSTEM\\CurrentControlSet\\Control\\Print\\Monitors\\Standard TCP/IP Port\\Ports\\";
        #endregion

        #region Log names
        /// <summary>
        /// LogCtrl.ClearOldLog appends "_", the day as yyyyMMdd and ".txt". A log name X therefore
        /// becomes "X_yyyyMMdd.txt", and that call deletes X's files from other days.
        /// </summary>
        public static readonly string LOG_CM = "DLDPHCMLogfile";
        public static readonly string LOG_SERVICE = "TALRETIXLogfile";
        public static readonly string LOG_RENVELIN_PRINTER_STATUS = "RENVELINPrinterStatus";
        #endregion

        #region Setting keys
        /// <summary>
        /// Key texts of INI settings. Each must match the key written in the file exactly, or the
        /// value is not found.
        /// </summary>
        public static readonly string PRINTER_STATUS_UPDATE_DURATION = "PrinterStatusUpdateDuration";
        public static readonly string PRINTER_STATUS_TIMER_CHECK = "PrinterStatusTimerCheck";
        public static readonly string SETTING_FOLLOW_THEOS_DEFAULT_PRINTER = "FollowTheOSDefaultPrinter";
        public static readonly string SETTING_ALERT_WHEN_PRINTER_ERROR = "SettingAlertWhenPrinterError";
        public static readonly string SETTING_AUTOMATICALLY_CHECK_FOR_UPDATE = "SettingAutomaticallyCheckForUpdate";
        /// <summary>
        /// Key of the community-name setting. LoadDynamicDLL.Call needs a community name only when
        /// IsNeedSetCommunity says so for the connection mode and model.
        /// </summary>
        public static readonly string COMMUNITY_NAME = "CommunityName";
        public static readonly string NOTIFY = "NotifyWhenFirmwareUpdateAvailable";
        public static readonly string MODE_SERVICE_WORKING = "ModeServiceWorking";
        public static readonly string DATE_LAST_CHECK = "DateLastCheck";
        public static readonly string LOG_IN = "Login";
        public static readonly string LOG_OFF = "Logoff";
        /// <summary>
        /// The service status and its download status are separate keys, so each is read and
        /// written on its own.
        /// </summary>
        public static readonly string SERVICE_STATUS = "ServiceStatus";
        public static readonly string SERVICE_STATUS_DOWNLOAD = "ServiceStatusDownload";
        public static readonly string SERVICE_START_FREEZETIME = "ServiceStartFreezeTime";
        public static readonly string COMMAND = "Command";
        /// <summary>
        /// A module list value is written with SPLIT after each entry and read back split at
        /// CHAR_SPLIT.
        /// </summary>
        public static readonly string LIST_SW_NEED_UPDATE = "ListSWNeedUpdate";
        public static readonly string MODE_WRITE_RENVELIN = "ModeRENVELINWrite";
        /// <summary>
        /// Key texts of a module's update record. Each is compared as written, so a key in the file
        /// must carry this exact text.
        /// </summary>
        public static readonly string SOFTWARE_NAME = "Name";
        public static readonly string CURRENT_VERSION = "CurrentVersion";
        /// <summary>
        /// The key text is "LastestVersion" as spelled here; a key written as "LatestVersion" would
        /// not be found.
        /// </summary>
        public static readonly string LASTEST_VERSION = "LastestVersion";
        public static readonly string SOFTWARE_HTTP = "Http";
        public static readonly string SOFTWARE_FILE_NAME = "File";
        public static readonly string SOFTWARE_VERIFY = "Verify";
        /// <summary>
        /// The key text is "RealeaseNotes" as spelled here; any other spelling in the file would
        /// not be found under this key.
        /// </summary>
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
        /// <summary>
        /// TRUE_VALUE and FALSE_VALUE equal what bool.ToString() gives, so a written bool reads
        /// back with bool.Parse. SETTING_VALUE_0 and SETTING_VALUE_1 are the digit form.
        /// </summary>
        public static readonly string SETTING_VALUE_0 = "0";
        public static readonly string SETTING_VALUE_1 = "1";
        public static readonly string TRUE_VALUE = "True";
        public static readonly string FALSE_VALUE = "False";
        public static readonly string SPACE = " ";
        /// <summary>A list of modules is written with SPLIT after each and read back split at CHAR_SPLIT.</summary>
        public static readonly string SPLIT = ";";
        /// <summary>
        /// The char form of SPLIT. For example, "FW;PSM;" split at ';' gives "FW", "PSM" and a
        /// trailing empty entry unless empty entries are removed.
        /// </summary>
        public static readonly char CHAR_SPLIT = ';';
        /// <summary>Joins port and driver (or a name and the user) into one id.</summary>
        public static readonly string SEPERATE_PRINTER_ID = "_";
        /// <summary>Quotes one command-line argument.</summary>
        public static readonly string FORMAT_ARGUMENTS = "\"{0}\"";
        /// <summary>
        /// As a ProcessStartInfo verb, "runas" asks Windows to start the program elevated.
        /// </summary>
        public static readonly string RUNAS = "runas";
        /// <summary>
        /// Fixed English text that is not read from Languages.ini.
        /// </summary>
        public static readonly string HAS_NO_WINDOW = "The window is missing.";
        public static readonly string MENU_CONTEXT_EXIT = "Exit";
        /// <summary>
        /// Names set on worker threads; they show in the debugger and can be matched in log lines.
        /// </summary>
        public static readonly string THREAD_CHECK_PRINTER_STATUS = "ThreadCheckPrinterStatus";
        public static readonly string THREAD_CALL_DASH = "ThreadCallDash";
        public static readonly string THREAD_SERVICE_NAME = "ThreadStartService";
        /// <summary>Milliseconds a balloon stays.</summary>
        public static readonly int TIME_OUT_SHOW_BALOON = 5000;

        /// <summary>Steps of the update service, joined into a trace in the log.</summary>
        public static readonly string SERVICE_SPORTCODE_0 = "0";
        /// <summary>
        /// Each code is its number negated, as text; for example, SERVICE_SPORTCODE_7 is "-7".
        /// </summary>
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
        /// <summary>
        /// The codes run from 0 to -14 and then jump to -17.
        /// </summary>
        public static readonly string SERVICE_SPORTCODE_17 = "-17";
        #endregion

        #region Printer values (Printer MIB, IANA charsets)
        /// <summary>IANA charset MIB numbers and, at the same index, their names.</summary>
        public static readonly List<int> lstIANA = new List<int> { 3, 4, 17, 18, 38, 106, 1015, 2025, 2026 };
        /// <summary>
        /// lstIANAContent[i] names lstIANA[i]; index 5, for example, pairs 106 with "UTF-8". Both
        /// lists hold nine entries, and a value added to one without the other shifts every pair
        /// after it.
        /// </summary>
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
        /// <summary>
        /// Lower-case colour names. A List Contains test is case-sensitive, so "Black" would not
        /// match.
        /// </summary>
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

        // used by 001
        #region Dashboard (001)
        /// <summary>Log name of the dashboard.</summary>
        public static readonly string LOG_DASH = "RENTAVEX";
        /// <summary>
        /// A lone line feed, unlike the CR LF that LogCtrl.Write puts after each line.
        /// </summary>
        public static readonly string LOG_NEW_LINE = "\n";
        /// <summary>
        /// A double, as WPF sizes are device-independent units.
        /// </summary>
        public static readonly double WIDTH_SPLASH = 400;
        /// <summary>Language folder of the FAQ pages beside the program ({0}: language and location).</summary>
        public static readonly string FORMART_RESOURCE_PATH = "FAQ\\{0}\\index.html";
        public static readonly string FORMART_PATH_PDF = "Manual\\{0}.pdf";
        /// <summary>
        /// CultureInfo names compare case-insensitively, so "en-us" and "en-US" give the same
        /// culture.
        /// </summary>
        public static readonly string CULTRURE_US = "en-us";
        /// <summary>
        /// WPF pack URIs in the assembly-relative "component" form, with a plain and a blue image
        /// for each window button.
        /// </summary>
        public static readonly string IMG_MINI = "/RENTAVEX;component/Image/mini.png";
        public static readonly string IMG_MINIBLUE = "/RENTAVEX;component/Image/mini_blue.png";
        public static readonly string IMG_MAXI = "/RENTAVEX;component/Image/maxi.png";
        public static readonly string IMG_MAXIBLUE = "/RENTAVEX;component/Image/maxi_blue.png";
        public static readonly string IMG_MAXINORM = "/RENTAVEX;component/Image/maxinorm.png";
        public static readonly string IMG_MAXINORMBLUE = "/RENTAVEX;component/Image/maxinorm_blue.png";
        public static readonly string IMG_CLOSE = "/RENTAVEX;component/Image/close.png";
        public static readonly string IMG_CLOSEBLUE = "/RENTAVEX;component/Image/close_blue.png";
        /// <summary>
        /// Absolute pack URIs to images of the application's own resources.
        /// </summary>
        public static readonly string IMG_DEFAULT_ICON = "pack://application:,,,/Image/ico_file.png";
        public static readonly string IMG_DEFAULT_FOLDER = "pack://application:,,,/Image/ico_folder.png";
        public static readonly string IMAGE_NAME_BLACKWHITE = "imageEnhanceBlackWhite";
        /// <summary>Temp folders (under the user or AllUsers data folder).</summary>
        public static readonly string FOLDER_TEMP_SCAN = "TempScan";
        /// <summary>
        /// Bare folder names, joined under the user or AllUsers data folder.
        /// </summary>
        public static readonly string FOLDER_TEMP_EMAIL = "TempEmail";
        public static readonly string DATA_TEMP_FOLDER_DPM_UPDATE = "DPMUpdate";
        public static readonly string DEFAULT_DOCHUB_DOC = "DocHubDocument";
        public static readonly string ICO = "ico";
        /// <summary>Empty marker in the temporary scan folder: its pages are saved (ScanUtils deletes it by this name).</summary>
        public static readonly string DATA_TEMP_FILE_SAVED = "saved";
        /// <summary>
        /// REGEX_RULE_TEMP is the same text used as a pattern. Being unanchored, it matches any
        /// name that contains "_temp" anywhere.
        /// </summary>
        public static readonly string FILE_NAME_TEMP = "_temp";
        public static readonly string DEFAULT_DOWNLOAD = "Downloads";
        public static readonly string DEFAULT_FOLDER = "Scan";
        public static readonly string DEFAULT_SCAN_SETTINGS_FILE = "DefaultScanSetting.xml";
        public static readonly string VCARD_FILE = "vcard.tiff";
        public static readonly string VALUE_SCAN = "Scan";
        /// <summary>
        /// Formatting with "3" and "" gives "3_enhance.tiff", and with "3" and 2 gives
        /// "3_enhance2.tiff". Both match REGEX_RULE_ENHANCE, whose \d* lets the number be absent.
        /// </summary>
        public static readonly string TEMP_FILE_NAME_ENHANCE = "{0}_enhance{1}.tiff";
        /// <summary>
        /// Formatting with "3" gives "3_rgb.tiff", which REGEX_RULE_RBG matches.
        /// </summary>
        public static readonly string TEMP_FILE_NAME_ENHANCE_RBG = "{0}_rgb.tiff";
        /// <summary>
        /// Matches a name made only of digits and ".tiff": "12.tiff" matches, but "12_rgb.tiff" and
        /// "a12.tiff" do not. The case of ".tiff" must match unless the regex is built with
        /// IgnoreCase.
        /// </summary>
        public static readonly string REGEX_RULE_ORIGINAL = "^\\d+\\.tiff$";
        public static readonly string REGEX_RULE_TEMP = "_temp";
        /// <summary>
        /// Anchored at the end with $, so "3_enhance.tiff.bak" does not match.
        /// </summary>
        public static readonly string REGEX_RULE_ENHANCE = "_enhance\\d*\\.tiff$";
        public static readonly string REGEX_RULE_RBG = "_rgb\\.tiff$";
        /// <summary>
        /// 255 is the usual per-name limit of Windows file systems. Favourite names are held to 32
        /// characters.
        /// </summary>
        public static readonly int FILENAME_MAX_CHARACTERS = 255;
        public static readonly int FAVORITE_NAME_MAX_CHARACTERS = 32;
        public static readonly string FAVORITE_NAME_DEFAULT = "Scan";
        public static readonly string CHARACTER_SPACE = " ";
        /// <summary>
        /// BACKSLASH_1 is two characters, a backslash and a double quote. BACKSLASH_2 is one
        /// backslash and BACKSLASH_3 one double quote, so replacing BACKSLASH_3 with BACKSLASH_1
        /// escapes every quote.
        /// </summary>
        public static readonly string BACKSLASH_1 = "\\\"";
        public static readonly string BACKSLASH_2 = "\\";
        public static readonly string BACKSLASH_3 = "\"";
        /// <summary>
        /// Tag pairs kept as plain text. Splitting "see &lt;a&gt;help&lt;/a&gt;" at them leaves
        /// "help" between HYPERLINK_START and HYPERLINK_END.
        /// </summary>
        public static readonly string HYPERLINK_START = "<a>";
        public static readonly string HYPERLINK_END = "</a>";
        public static readonly string URL_START = "<url>";
        public static readonly string URL_END = "</url>";
        public static readonly string PDF_START = "<pdf>";
        public static readonly string PDF_END = "</pdf>";
        /// <summary>
        /// Same ".pdf" text as PDF and MYACTION_TYFILE_PDF.
        /// </summary>
        public static readonly string MYACTION_TYFILE_PDF = ".pdf";
        public static readonly int MYACTION_SCROLL_VIEWER_HEIGHT = 120;
        /// <summary>
        /// Smallest crop rectangle, 50 by 50, in the same units as the crop sizes.
        /// </summary>
        public static readonly double MIN_CROP_WIDTH = 50;
        public static readonly double MIN_CROP_HEIGHT = 50;
        /// <summary>Text ids.</summary>
        public static readonly string IDS_LOGIN_SIGNUP_SKIP = "IDS_LOGIN_SIGNUP_SKIP";
        /// <summary>
        /// IDS_ keys of the kind LocalizeHelper.Content looks up; a key absent from Languages.ini
        /// gives empty text. The field name differs from its text: IDS_TEXT_PRV1 holds
        /// "IDS_DEFAULTSCAN_TEXT_PREV1".
        /// </summary>
        public static readonly string IDS_TEXT_PRV1 = "IDS_DEFAULTSCAN_TEXT_PREV1";
        public static readonly string IDS_TEXT_PRV2 = "IDS_DEFAULTSCAN_TEXT_PREV2";
        public static readonly string MYACTION_NO_ITEM_FAVORITE = "IDS_MYACTION_NO_ITEM_FAVORITE";
        public static readonly string MYACTION_NO_SCANNER_INSTALL = "IDS_MYACTION_NO_SCANNER_INSTALL";
        public static readonly string MAINPAGE_CRITICAL_ERROR = "IDS_MAINPAGE_CRITICAL_ERROR";
        public static readonly string SETTING_SERVICE_BUSY = "IDS_SETTING_SERVICE_BUSY";
        /// <summary>Thread names.</summary>
        public static readonly string THREAD_LOG_IN = "ThreadLogIn";
        /// <summary>
        /// Names set on worker threads of the dashboard.
        /// </summary>
        public static readonly string THREAD_DONWLOAD_OCR = "ThreadDownloadOCR";
        public static readonly string THREAD_OPEN_PDF = "ThreadOpenPDF";
        public static readonly string SETTING_THREAD_MULTI_UPDATE = "ThreadMultiUpdate";
        /// <summary>Vendor modules whose update belongs to a printer model.</summary>
        public static readonly List<string> ListModuleForModel = new List<string> { "FW", "PSM" };
        #endregion

        #region Scan settings (001)
        /// <summary>
        /// Upper-case ON and OFF differ from the lower-case on and off of STR_VALUE_ON and
        /// STR_VALUE_OFF under ordinal comparison.
        /// </summary>
        public static readonly string ON = "ON";
        public static readonly string OFF = "OFF";
        public static readonly string AUTO = "Auto";
        /// <summary>
        /// TIFF is the four-letter ".tiff", not ".tif". MAPPINGEXTENSION accepts both spellings on
        /// input.
        /// </summary>
        public static readonly string PDF = ".pdf";
        public static readonly string TIFF = ".tiff";
        /// <summary>
        /// Media types with a parameter after ';'. Both are keys of OCRMAPPING and MAPPINGTYPE,
        /// where each gives ".pdf".
        /// </summary>
        public static readonly string PDF_OCR_SEARCHABLE = "application/pdf;searchable";
        public static readonly string PDF_OCR_SERCURED = "application/pdf;secured";
        public static readonly string Dpi_300 = "300";
        public static readonly string VALUE_ZERO = "0";
        /// <summary>
        /// Page size names compared as text, so "Legal" and "Legal 14" are different values.
        /// </summary>
        public static readonly string ORIGINAL = "Original";
        public static readonly string PAGESIZE_A3 = "A3";
        public static readonly string PAGESIZE_A4 = "A4";
        public static readonly string PAGESIZE_A5 = "A5";
        public static readonly string PAGESIZE_A6 = "A6";
        public static readonly string PAGESIZE_B4 = "B4";
        public static readonly string PAGESIZE_B5 = "B5";
        public static readonly string PAGESIZE_B6 = "B6";
        public static readonly string PAGESIZE_LETTER = "Letter";
        public static readonly string PAGESIZE_LEGAL = "Legal";
        public static readonly string PAGESIZE_LEGAL_14 = "Legal 14";
        /// <summary>WIA intents (the current intent, where 001 keeps the colour setting): colour, greyscale, black and white.</summary>
        public static readonly int DEFAULT_SCAN_PROPER_COLOR = 1;
        public static readonly int DEFAULT_SCAN_PROPER_GRAYSCALE = 2;
        public static readonly int DEFAULT_SCAN_PROPER_MONOCHROME = 4;
        /// <summary>
        /// The string names follow the same order as the int intents above: Color, Grayscale, then
        /// Black and White.
        /// </summary>
        public static readonly string DEFAULT_SCAN_PROPER_STRING_COLOR = "Color";
        public static readonly string DEFAULT_SCAN_PROPER_STRING_GRAYSCALE = "Grayscale";
        public static readonly string DEFAULT_SCAN_PROPER_STRING_MONOCHROME = "Black and White";
        /// <summary>
        /// Brightness and contrast both default to 0.
        /// </summary>
        public static readonly int DEFAULT_SCAN_PROPER_BRIGHTNESS = 0;
        public static readonly int DEFAULT_SCAN_PROPER_CONTRAST = 0;
        public static readonly string SCAN_PROPERTY_COLOR_VALUE = "Color";
        /// <summary>States of the scan page (the names of SCAN_STATUS).</summary>
        public static readonly string DEFAULT_SCAN_STATUS_NO_SCAN = "NO_SCAN";
        public static readonly string DEFAULT_SCAN_STATUS_SCANNING = "SCANNING";
        public static readonly string DEFAULT_SCAN_STATUS_SCAN_COMPLETE = "SCAN_COMPLETE";
        public static readonly string DEFAULT_SCAN_STATUS_STOPPED = "STOPPED";
        public static readonly string DEFAULT_SCAN_STATUS_UPLOADING = "UPLOADING";
        /// <summary>
        /// A single backslash character, even though the C# literal shows two.
        /// </summary>
        public static readonly string DEFAULT_SCAN_DOUBLE_S = "\\";
        /// <summary>Scanner error codes that end a scan.</summary>
        public static readonly List<int> ARR_ERRORS = new List<int> { -1, -2, -3, -4, -5, -6, -7, -8, -9, -10, -11, -12 };
        /// <summary>File types (extensions) a scan is saved as on this PC.</summary>
        public static readonly List<string> TYPES = new List<string> { ".pdf", ".bmp", ".tiff", ".gif", ".png", ".jpg" };
        /// <summary>
        /// Three-letter OCR language codes in the bibliographic ISO 639-2 form, such as "fre",
        /// "ger" and "dut", plus "auto".
        /// </summary>
        public static readonly string OCR_LANGUAGE_AUTO = "auto";
        public static readonly string OCR_LANGUAGE_ENG = "eng";
        public static readonly string OCR_LANGUAGE_FRE = "fre";
        public static readonly string OCR_LANGUAGE_GER = "ger";
        public static readonly string OCR_LANGUAGE_ITA = "ita";
        public static readonly string OCR_LANGUAGE_SPA = "spa";
        public static readonly string OCR_LANGUAGE_DUT = "dut";
        public static readonly string OCR_LANGUAGE_DAN = "dan";
        public static readonly string OCR_LANGUAGE_NOR = "nor";
        public static readonly string OCR_LANGUAGE_SWE = "swe";
        /// <summary>OCR output (media type) and the file extension it gives.</summary>
        public static readonly Dictionary<string, string> OCRMAPPING = new Dictionary<string, string>
        {
            { "application/pdf;searchable", ".pdf" }, { "application/pdf;secured", ".pdf" }, { "application/rtf", ".rtf" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ".docx" }, { "application/msword", ".doc" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ".xlsx" }, { "application/vnd.ms-excel", ".xls" },
            { "application/vnd.openxmlformats-officedocument.presentationml.presentation", ".pptx" }, { "text/plain", ".txt" }
        };
        #endregion

        #region Document hub (001)
        /// <summary>Paths of the document hub's REST API under the setting BaseClouldPath.</summary>
        public static readonly string URL_VALIDATION_USER = "/CYMEREL_RS/user/validation";
        /// <summary>
        /// Every path starts with "/", so a base address that ends in "/" gives a doubled slash
        /// when the two are joined.
        /// </summary>
        public static readonly string URL_GET_SERVICES = "/CYMEREL_RS/services";
        public static readonly string URL_GET_CONTAINER = "/CYMEREL_RS/container";
        public static readonly string URL_SEARCH_DOCUMENTS = "/CYMEREL_RS/search";
        public static readonly string URL_GET_DOCUMENT_ATTR = "/CYMEREL_RS/document";
        public static readonly string URL_GET_DOCUMENT_TASKS = "/CYMEREL_RS/tasks";
        public static readonly int SET_CLOUD_TIMEOUT = 30;
        public static readonly string METHOD_POST = "POST";
        public static readonly string ACCEPT_ALL = "*/*";
        public static readonly string APP_JSON = "application/json";
        public static readonly string CONTENT_TYPE_OCTET_STREAM = "application/octet-stream";
        /// <summary>
        /// The request header is MULTIPART_BOUDARY followed by BOUNDARY. In the body, each part
        /// starts with DOUBLE_HYPHEN, BOUNDARY and BREAK_LINE, and the last boundary carries a
        /// further DOUBLE_HYPHEN, as multipart/form-data requires.
        /// </summary>
        public static readonly string MULTIPART_BOUDARY = "multipart/form-data; boundary=";
        public static readonly string BOUNDARY = "----RentavexBoundary";
        public static readonly string DOUBLE_HYPHEN = "--";
        /// <summary>
        /// Holds the same "--" as DOUBLE_HYPHEN.
        /// </summary>
        public static readonly string DOUBLE_HYPEN = "--";
        public static readonly string BREAK_LINE = "\r\n";
        public static readonly string CONTENT_DISPOSITION = "Content-Disposition: form-data; name=\"";
        public static readonly string CONTENT_TYPE = "Content-Type: ";
        /// <summary>
        /// Both this field and CONTENT_TYPE_APPLICATION_JSON hold the full header line
        /// "Content-Type: application/json".
        /// </summary>
        public static readonly string CONTENT_TYPE_APP_JSON = "Content-Type: application/json";
        public static readonly string CONTENT_TYPE_APPLICATION_JSON = "Content-Type: application/json";
        /// <summary>
        /// The value text is sent as written, "acending:UPDATED", an order and a field joined by
        /// ':'.
        /// </summary>
        public static readonly string DEFAULT_SORT = "acending:UPDATED";
        /// <summary>
        /// Error codes matched against server replies. The "csub:" and "fxswpf:" prefixes are part
        /// of the text to match.
        /// </summary>
        public static readonly string TOKEN_EXPIRED = "csub:TokenExpired";
        public static readonly string UNAUTHORIZED_USER = "csub:UnauthorizedUser";
        public static readonly string SERVICE_NOT_RESPONDING = "ServiceNotResponding";
        public static readonly string NO_SUCH_RESOURCE = "NoSuchResource";
        public static readonly string USER_PASS_INCORRECT = "fxswpf:InternalError";
        /// <summary>
        /// Upper-case status texts, compared as written.
        /// </summary>
        public static readonly string STATUS_RETRIEVING = "RETRIEVING";
        public static readonly string STATUS_STORING = "STORING";
        public static readonly string STATUS_COMPLETE = "COMPLETED";
        public static readonly string STATUS_DOCUMENT_PROCESSING = "DOCUMENT_PROCESSING";
        public static readonly string STATUS_DOCUMENT_READY = "DOCUMENT_READY";
        public static readonly string BROWSE_FILE_CONTAINER = "CONTAINER";
        public static readonly string BROWSE_FILE_DOCUMENT = "document";
        public static readonly string BROWSE_FILE_DEFAULT_FILE_TYPE = "default";
        /// <summary>
        /// #AARRGGBB colour strings; the leading FF makes both fully opaque.
        /// </summary>
        public static readonly string BROWSE_FILE_DEFAULT_COLOR = "#FF000000";
        public static readonly string BROWSE_FILE_SEARCH_COLOR = "#FF0078D7";
        public static readonly string SERVICE_LOCAL = "Local";
        public static readonly string SERVER_NAME_EMAIL_ME = "EmailMe";
        public static readonly string DEVICEID = "RENTAVEX_";
        public static readonly string IS_SUPPORTED = "IsSupported";
        /// <summary>
        /// Lower-case "true", unlike TRUE_VALUE's "True".
        /// </summary>
        public static readonly string STR_TRUE = "true";
        public static readonly string CLICK_LOGIN = "ClickLogin";
        public static readonly string CYMEREL_LINK_PARAM = "CYMEREL_Link";
        public static readonly string LOGIN_PATTERN = @"^(?(\"")(\""[^\""]+?\""@)|"
          + @"(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))"
          + @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,24}))$";
        /// <summary>
        /// The pattern sets no overall length, so these bounds are checked apart from it: an
        /// address of 3 to 128 characters and a password of 6 to 32.
        /// </summary>
        public static readonly int LOGIN_EMAIL_MINLENGTH = 3;
        public static readonly int LOGIN_EMAIL_MAXLENGTH = 128;
        public static readonly int LOGIN_PASSWORD_MINLENGTH = 6;
        public static readonly int LOGIN_PASSWORD_MAXLENGTH = 32;
        /// <summary>Names of the process parameters and document attributes.</summary>
        public static readonly string OCR = "ocr";
        /// <summary>
        /// Process parameter names are lower-case snake case, while the document attributes
        /// FILENAME, MEDIA_TYPE and SUBJECT are upper-case.
        /// </summary>
        public static readonly string LANGUAGE = "language";
        public static readonly string OUTPUT_FORMAT = "output_format";
        public static readonly string PASSWORD = "password";
        public static readonly string CORRECT_ORIENTATION = "correct_orientation";
        public static readonly string CORRECT_SKEW = "correct_skew";
        public static readonly string REMOVE_BLANK_PAGE = "remove_blank_page";
        public static readonly string FILENAME = "FILENAME";
        public static readonly string MEDIA_TYPE = "MEDIA_TYPE";
        public static readonly string SUBJECT_EMAIL = "SUBJECT";
        /// <summary>
        /// The same media type that MAPPINGEXTENSION gives for ".vcf".
        /// </summary>
        public static readonly string VCARD_MEDIA_TYPE = "text/vcard";
        public static readonly string STR_TXT_EXTENSION = ".txt";
        public static readonly string STR_RTF_EXTENSION = ".rtf";
        /// <summary>File extension and its media type.</summary>
        public static readonly Dictionary<string, string> MAPPINGEXTENSION = new Dictionary<string, string>
        {
            { ".pdf", "application/pdf" }, { ".tif", "image/tiff" }, { ".tiff", "image/tiff" }, { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" }, { ".png", "image/png" }, { ".bmp", "image/bmp" }, { ".txt", "text/plain" },
            { ".rtf", "application/rtf" }, { ".vcf", "text/vcard" }, { ".gif", "image/gif" },
            { ".doc", "application/msword" }, { ".xls", "application/vnd.ms-excel" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" }
        };
        /// <summary>Media type and the file extension it gives.</summary>
        public static readonly Dictionary<string, string> MAPPINGTYPE = new Dictionary<string, string>
        {
            { "application/pdf", ".pdf" }, { "image/tiff", ".tiff" }, { "image/jpeg", ".jpg" }, { "image/png", ".png" },
            { "image/bmp", ".bmp" }, { "text/plain", ".txt" }, { "application/rtf", ".rtf" }, { "text/vcard", ".vcf" },
            { "image/gif", ".gif" }, { "application/pdf;searchable", ".pdf" }, { "application/pdf;secured", ".pdf" },
            { "application/msword", ".doc" }, { "application/vnd.ms-excel", ".xls" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ".docx" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ".xlsx" },
            { "application/vnd.openxmlformats-officedocument.presentationml.presentation", ".pptx" }
        };
        /// <summary>Sort key and header key of each column of the file list, indexed by BROWSEFILECOLUMN (TYPE = 1 .. LOCATION = 5).</summary>
        public static readonly string[] MAPPING_COLUMN = { null, "type", "name", "update", "size", "location" };
        /// <summary>
        /// Index 0 is null in both arrays, so BROWSEFILECOLUMN value 3 picks "update" and
        /// "IDS_COL_MODIFIED".
        /// </summary>
        public static readonly string[] MAPPING_COLUMN_HEADER = { null, "IDS_COL_TYPE", "IDS_COL_NAME", "IDS_COL_MODIFIED", "IDS_COL_SIZE", "IDS_COL_LOCATION" };
        /// <summary>Language of the dashboard and the language tag of the document hub.</summary>
        public static readonly Dictionary<string, string> MAPPING_LANGUAGES = new Dictionary<string, string>
        {
            { "en", "en-US" }, { "fr", "fr-FR" }, { "de", "de-DE" }, { "it", "it-IT" }, { "es", "es-ES" }, { "nl", "nl-NL" },
            { "pt", "pt-BR" }, { "da", "da-DK" }, { "sv", "sv-SE" }, { "no", "nb-NO" }, { "fi", "fi-FI" }, { "ja", "ja-JP" }
        };
        #endregion

        #region Favourites in the document hub's user profile (001)
        /// <summary>
        /// The device name begins with the prefix text, so a StartsWith test on
        /// CYMEREL_FAVORITE_DH_DEVICE_NAME_PREFIX also matches it.
        /// </summary>
        public static readonly string CYMEREL_FAVORITE_DH_DEVICE_NAME = "RENTAVEX_FAVORITE";
        public static readonly string CYMEREL_FAVORITE_DH_DEVICE_NAME_PREFIX = "RENTAVEX";
        /// <summary>
        /// "{}" is the text of an empty JSON object; the four names after it are section names of
        /// the favourite settings.
        /// </summary>
        public static readonly string CYMEREL_FAVORITE_SETTINGS_ROOT_DATA = "{}";
        public static readonly string CYMEREL_FAVORITE_SETTINGS_ROOT_SCAN = "scan";
        public static readonly string CYMEREL_FAVORITE_SETTINGS_ROOT_OCR_SCAN = "ocrScan";
        public static readonly string CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME = "emailMe";
        public static readonly string CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD = "vcard";
        /// <summary>File format of the profile and the dashboard's file type.</summary>
        public static readonly Dictionary<string, string> CYMEREL_FAVORITE_SETTINGS_FILE_FORMAT = new Dictionary<string, string>
        {
            { "pdf", ".pdf" }, { "tiff", ".tiff" }, { "jpeg", ".jpg" }, { "png", ".png" }, { "bmp", ".bmp" }, { "gif", ".gif" }
        };
        /// <summary>File type of the dashboard and the file format of the profile.</summary>
        public static readonly Dictionary<string, string> CYMEREL_FAVORITE_SETTINGS_MAPPING_FILE_FORMAT = new Dictionary<string, string>
        {
            { ".pdf", "pdf" }, { ".tiff", "tiff" }, { ".jpg", "jpeg" }, { ".png", "png" }, { ".bmp", "bmp" }, { ".gif", "gif" }
        };
        /// <summary>
        /// Setting names mix case ("name", "Param", "Value"). JSON member names are case-sensitive,
        /// so each must be used exactly as written.
        /// </summary>
        public static readonly string STR_NAME = "name";
        public static readonly string STR_PARAM = "Param";
        public static readonly string STR_VALUE = "Value";
        public static readonly string STR_VALUE_ON = "on";
        public static readonly string STR_VALUE_OFF = "off";
        public static readonly string STR_SAVE_TO = "SaveTo";
        public static readonly string STR_CYMEREL = "cymerel";
        /// <summary>
        /// These names are camelCase, while the names from STR_COLOR_MODE on are PascalCase.
        /// </summary>
        public static readonly string STR_SERVICE_ID = "serviceId";
        public static readonly string STR_CLOUD_NAME = "cloudName";
        public static readonly string STR_CONTAINER_ID = "containerId";
        public static readonly string STR_CONTAINER_PATH = "containerPath";
        public static readonly string STR_LOCATION = "Location";
        public static readonly string STR_FILE_PATH = "filePath";
        public static readonly string STR_SUBJECT = "subject";
        /// <summary>
        /// Scan setting names of a favourite, from colour mode through enhancement. Each is matched
        /// exactly as written.
        /// </summary>
        public static readonly string STR_COLOR_MODE = "ColorMode";
        public static readonly string STR_RESOLUTION = "Resolution";
        public static readonly string STR_DENSITY = "Density";
        public static readonly string STR_CONTRAST = "Contrast";
        public static readonly string STR_ORIGINAL_SIZE = "OriginalSize";
        public static readonly string STR_INPUT_SOURCE = "InputSource";
        public static readonly string STR_DUPLEX = "Duplex";
        public static readonly string STR_FILE_FORMAT = "FileFormat";
        public static readonly string STR_PDF_PASS = "PDFPassword";
        public static readonly string STR_OCR_LANGUAGE = "OCRLanguage";
        public static readonly string STR_BLANK_PAGE = "BlankPage";
        public static readonly string STR_ENHANCEMENT = "Enhancement";
        #endregion
    }
}
