/*
 * Holds the program's shared literal values as public members of one class: log file stems and
 * message formats, INI and XML setting names and keys, relative REST paths and query parameter
 * names for a document service, pieces for hand-built multipart HTTP bodies, MIME-to-extension
 * maps, OCR language names, login input limits and Windows registry paths. The only code that runs
 * is static field initialization, which builds the dictionaries and list at most once, no later
 * than the first access to a static field. Members come in three kinds: const values, which are
 * copied into callers at compile time; static readonly fields, which are fixed after
 * initialization; and plain static fields, which any code can reassign at run time.
 */
using System;
using System.Collections.Generic;


namespace BRIVANIA
{
    public class Constants
    {
        /// <summary>
        /// A const, so its text is compiled into every referencing assembly; after changing it,
        /// other assemblies keep the old text until they are rebuilt.
        /// </summary>
        public const string SETTING_FILE = "RENTAVEX.ini";
        public const string GEO_NATION = "Nation";
        /// <summary>
        /// A relative key path with no hive, so the caller picks the root key; under
        /// HKEY_CURRENT_USER the GEO_NATION value of this key holds the user's location as a
        /// numeric geographic ID in string form.
        /// </summary>
        public const string HKEY_CONTROLPANEL_INTERNATIONAL_GEO = "Control Panel\\International\\Geo";

        /// <summary>
        /// Every member is static or const, so an instance carries no state.
        /// </summary>
        public Constants() { }
        /// <summary>
        /// Not readonly, so any code can point logging at another folder at run time; the trailing
        /// backslash lets a file name be appended directly.
        /// </summary>
        public static string DATA_TEMP_FOLDER_LOG = "Log\\";
        public static readonly string LOG_FILE_TYPE = ".txt";
        public static readonly string LOG_SPACE = "   ";
        public static readonly string LOG_NEW_LINE = "\r\n";
        public static readonly string LOG_SEPERATE = "_";
        /// <summary>
        /// The log name stems have no date or extension; FORMAT_DATETIME and LOG_FILE_TYPE supply
        /// those, and LOG_SEPERATE is the joining character.
        /// </summary>
        public static readonly string LOG_DASH = "RENVELINLogfile";
        public static readonly string LOG_SERVICE = "TALRETIXLogfile";
        public static readonly string LOG_CM = "DLDPHCMLogfile";
        public static readonly string LOG_DLDPHFW = "DLDPHFWLogfile";
        public static readonly string LOG_RENVELIN_PRINTER_STATUS = "RENVELINPrinterStatus";
        public static readonly string LOG_RENVELIN_UPDATE = "RENVELINUpdate";
        public static readonly string LOG_FORMAT_MESSAGE = "{0}/{1}/{2}/Line {3}";
        /// <summary>
        /// Gives eight digits (year, month, day), so date-stamped names sort by date as plain text;
        /// the field is not readonly and can be changed at run time.
        /// </summary>
        public static String FORMAT_DATETIME = "yyyyMMdd";
        /// <summary>
        /// The level prefixes take one argument each, so string.Format(LOG_ERROR, "timeout") gives
        /// "ERROR: timeout".
        /// </summary>
        public static readonly string LOG_ERROR = "ERROR: {0}";
        public static readonly string LOG_DEBUG = "DEBUG: {0}";
        public static readonly string LOG_INFO = "INFO: {0}";
        public static readonly string LOG_WARNING = "WARNING: {0}";
        public static readonly string LINK_SUPPORT = "LINK_SUPPORT";
        public static readonly string ALERT_DATA = "ALERT_DATA";
        public static readonly string RENVELIN = "RENVELIN";
        public static readonly string USER_SETTINGS_FILE = "UserSetting.xml";
        public static readonly string APP_SETTINGS_FILE = "setting.ini";
        public static readonly string APP_SETTINGS_CURRENT_PRINTER = "CurrentPrinter";
        public static readonly string APP_SETTINGS_LATEST_VERSION = "LatestVersion";
        public static readonly string APP_SETTINGS_GENERAL = "General";
        public static readonly string APP_SETTINGS_DEFAULT = "Default";
        public static readonly string APP_SETTINGS_COMMONUPDATE = "CommonUpdate";
        public static readonly string APP_SETTINGS_PRINTER201 = "Dell MFP H515w";
        public static readonly string APP_SETTINGS_PRINTER212 = "Docu Color MFC printer 212";
        public static readonly string PRINTER_STATUS_UPDATE_DURATION = "PrinterStatusUpdateDuration";
        public static readonly string PRINTER_STATUS_TIMER_CHECK = "PrinterStatusTimerCheck";

        public static readonly string SETTING_FOLLOW_THEOS_DEFAULT_PRINTER = "FollowTheOSDefaultPrinter";
        public static readonly string SETTING_ALERT_WHEN_PRINTER_ERROR = "SettingAlertWhenPrinterError";
        public static readonly string SETTING_AUTOMATICALLY_CHECK_FOR_UPDATE = "SettingAutomaticallyCheckForUpdate";
        public static readonly string COMMUNITY_NAME = "CommunityName";
        /// <summary>
        /// Ends in a backslash like the other temp folder names, unlike APP_DATA_FOLDER, which is a
        /// bare folder name.
        /// </summary>
        public static readonly string FOLDER_TEMP_SCAN = "DPMProto\\";
        public static readonly string NOTIFY = "NotifyWhenFirmwareUpdateAvailable";

        public static String APP_DATA_FOLDER = "Printer Hub";
        /// <summary>
        /// Same text as USER_SETTINGS_FILE; the two are separate fields, so changing one leaves the
        /// other as it is.
        /// </summary>
        public static String USER_SETTING_FILE = "UserSetting.xml";
        public static readonly int SET_CLOUD_TIMEOUT = 30;
        /// <summary>
        /// Wraps one value in double quotes, so a path with spaces such as C:\My Scans becomes
        /// "C:\My Scans" and stays a single command-line token.
        /// </summary>
        public static readonly string FORMAT_ARGUMENTS = "\"{0}\"";

        // devceId
        public static readonly string DEVICEID = "RENVELIN";

        /// <summary>
        /// Puts a direction word before the colon and the attribute name after it, the same
        /// attribute text as VALUE_UPDATED.
        /// </summary>
        public static readonly string DEFAULT_SORT = "acending:UPDATED";

        // url
        public static readonly string URL_VALIDATION_USER = "/CYMEREL_RS/user/validation";
        public static readonly string URL_GET_SERVICES = "/CYMEREL_RS/services";
        public static readonly string URL_GET_CONTAINER = "/CYMEREL_RS/container";
        public static readonly string URL_SEARCH_DOCUMENTS = "/CYMEREL_RS/search";

        public static readonly string URL_GET_DOCUMENT_ATTR = "/CYMEREL_RS/document";
        public static readonly string URL_GET_DOCUMENT_TASKS = "/CYMEREL_RS/tasks";
        public static readonly string DEFAULT_USER = "something@email.com";
        // status get document

        public static readonly string STATUS_COMPLETE = "COMPLETED";
        public static readonly string STATUS_DOCUMENT_READY = "DOCUMENT_READY";
        public static readonly string STATUS_RETRIEVING = "RETRIEVING";
        public static readonly string STATUS_STORING = "STORING";
        // http
        public static readonly string HTTP = "http://";
        public static readonly string METHOD_POST = "POST";

        public static readonly string CONTENT_TYPE_OCTET_STREAM = "application/octet-stream";

        //erro
        public static readonly string UNAUTHORIZED_USER = "csub:UnauthorizedUser";

        /// <summary>
        /// The field name speaks of a wrong user or password, but the text it holds is an
        /// internal-error code; comparisons match that text.
        /// </summary>
        public static readonly string USER_PASS_INCORRECT = "fxswpf:InternalError";

        public static readonly string TOKEN_EXPIRED = "csub:TokenExpired";

        public static readonly string SERVICE_NOT_RESPONDING = "ServiceNotResponding";

        public static readonly string NO_SUCH_RESOURCE = "NoSuchResource";

        public static readonly string STATUS_DOCUMENT_PROCESSING = "DOCUMENT_PROCESSING";

        /// <summary>
        /// Same text as DOUBLE_HYPEN; both are separate fields.
        /// </summary>
        public static readonly string DOUBLE_HYPHEN = "--";

        /// <summary>
        /// A whole header line, identical to CONTENT_TYPE_APP_JSON, for writing straight into a
        /// multipart body; APP_JSON holds only the bare media type.
        /// </summary>
        public static readonly string CONTENT_TYPE_APPLICATION_JSON = "Content-Type: application/json";

        /// <summary>
        /// Followed by BOUNDARY, this forms the Content-Type value of a multipart/mixed request.
        /// </summary>
        public static readonly string MULTIPART_BOUDARY = "multipart/mixed; boundary=";

        public static readonly string OCR_PROCESSR = "http://www.documenthub.example/processor/ocr";

        public static readonly string CONTENT_TYPE = "Content-Type: ";

        /// <summary>
        /// In a multipart body each part begins with a line of "--" plus this boundary and the body
        /// ends with "--" plus the boundary plus "--"; the boundary must not occur inside any
        /// part's content.
        /// </summary>
        public static readonly string BOUNDARY = "----------V2ymHFg03ehbqgZCaKO6jy";

        public static readonly string AUTHORIZATION = "Authorization";

        public static readonly string ACCEPT_ALL = "*/*";

        public static readonly string CONTENT_TYPE_APP_JSON = "Content-Type: application/json";

        /// <summary>
        /// CRLF, the line ending multipart and HTTP headers require; same text as LOG_NEW_LINE.
        /// </summary>
        public static readonly string BREAK_LINE = "\r\n";

        public static readonly string APP_JSON = "application/json";

        public static readonly string MEDIA_TYPE = "MEDIA_TYPE";

        public static readonly string FILENAME = "FILENAME";

        /// <summary>
        /// Ends with an opening quote, so the caller appends the field name and the closing quote
        /// itself.
        /// </summary>
        public static readonly string CONTENT_DISPOSITION = "Content-Disposition: form-data; name=\"";

        public static readonly string DOUBLE_HYPEN = "--";

        /// <summary>
        /// The VALUE_ constants are literal parameter and attribute values; even the numbers from
        /// VALUE_100 down to VALUE_0 are strings, so they can be joined into a query without
        /// conversion.
        /// </summary>
        public const string VALUE_STORAGE = "STORAGE";
        public const string VALUE_CONTAINER = "container";
        public const string VALUE_VENDOR_F = "fx";
        public const string VALUE_VENDOR_D = "Dell";
        public const string VALUE_LANGUAGE_EN = "en";

        public const string VALUE_CONTENT = "content";
        public const string VALUE_ANY = "ANY";
        public const string VALUE_DOCUMENT = "document";
        public const string VALUE_OR = "or";
        public const string VALUE_SUBTREE = "subtree";
        public const string VALUE_SERVICE_ICON_MEDIUM = "SERVICE_ICON_MEDIUM";
        public const string VALUE_CYMEREL_ROOT_CONTAINER = "CYMEREL_ROOT_CONTAINER";
        public const string VALUE_NAME = "NAME";
        public const string VALUE_UPDATED = "UPDATED";
        public const string VALUE_MEDIA_TYPE = "MEDIA_TYPE";
        public const string VALUE_FILE_TYPE_ICON_MEDIUM = "FILE_TYPE_ICON_MEDIUM";
        public const string VALUE_LOCATION_US = "US";
        public const string VALUE_THUMBNAIL = "thumbnail";
        public const string VALUE_CREATED_THUMBNAIL = "created_thumbnail";
        public const string VALUE_IMAGE_JPEG = "image/jpeg";
        public const string VALUE_APPLICATION_PDF = "application/pdf";
        public const string VALUE_APPLICATION_XPS = "application/vnd.ms-xpsdocument";
        public const string VALUE_FILE_TYPE_ICON_SMALL = "FILE_TYPE_ICON_SMALL";
        public const string VALUE_NUM_OF_PAGES = "NUM_OF_PAGES";
        public const string VALUE_SIZE = "SIZE";
        public const string VALUE_100 = "100";
        public const string VALUE_4 = "4";
        public const string VALUE_2 = "2";
        public const string VALUE_3 = "3";
        public const string VALUE_1 = "1";
        public const string VALUE_0 = "0";



        //name attribute
        public const string QUERY_PARAM_DETECTOR = "?";

        /// <summary>
        /// With QUERY_PARAM_DETECTOR, query strings take the form path?name=value&amp;name=value;
        /// there is no "=" constant, and nothing here URL-encodes values, so values with spaces or
        /// "&amp;" must be encoded before they are joined.
        /// </summary>
        public const string QUERY_PARAM_CONNECT = "&";

        public const string NAME_SERVICE_TYPE = "service_type";

        public const string NAME_CONTAINER_SCOPE = "container_scope";

        public const string NAME_SERVICE = "service";

        public const string NAME_ID = "id";

        public const string NAME_SORT = "sort";

        public const string NAME_VENDER_ID = "venderId";

        public const string NAME_LANGUAGES = "languages";

        public const string NAME_PART = "part";

        public const string NAME_CONTAINER = "container";

        public const string NAME_RESOURCE_TYPE = "resource_type";

        public const string NAME_FILTER_OP = "filter_op";

        public const string NAME_FILTER = "filter";

        public const string NAME_ATTR_RESPOND = "attr_respond";

        public const string NAME_DEVICE_ID = "deviceId";

        public const string NAME_LOCATION = "location";

        /// <summary>
        /// Upper case, unlike the other NAME_ constants, and the same text as VALUE_NAME.
        /// </summary>
        public const string NAME_ATTR_NAME = "NAME";

        public const string NAME_MEDIA_TYPE = "media_type";

        public const string NAME_WIDTH = "width";

        public const string NAME_HEIGHT = "height";

        public const string NAME_PAGE = "page";

        public const string NAME_PAGE_COUNT = "page_count";

        public const string NAME_INDEX = "index";

        public const string NAME_ACCEPT_MEDIA_TYPE = "accept_media_type";

        //OCR

        public static readonly string OCR = "ocr";

        /// <summary>
        /// The OCR option names pair with the OCR_LANGUAGE_ values, the names that
        /// MAPPING_LANGUAGES produces.
        /// </summary>
        public static readonly string OUTPUT_FORMAT = "output_format";

        public static readonly string CORRECT_ORIENTATION = "correct_orientation";

        public static readonly string CORRECT_SKEW = "correct_skew";

        public static readonly string REMOVE_BLANK_PAGE = "remove_blank_page";

        public static readonly string OCR_LANGUAGE_AUTO = "Auto";

        public static readonly string OCR_LANGUAGE_ENG = "English";

        public static readonly string OCR_LANGUAGE_FRE = "French";

        public static readonly string OCR_LANGUAGE_GER = "German";

        public static readonly string OCR_LANGUAGE_ITA = "Italian";

        public static readonly string OCR_LANGUAGE_SPA = "Spanish";

        public static readonly string OCR_LANGUAGE_DUT = "Dutch";

        public static readonly string OCR_LANGUAGE_DAN = "Danish";

        public static readonly string OCR_LANGUAGE_NOR = "Norwegian";

        public static readonly string OCR_LANGUAGE_SWE = "Swedish";

        public static readonly string LANGUAGE = "language";

        public static readonly string PASSWORD = "password";

        /// <summary>
        /// Same text as OCR_LANGUAGE_AUTO and as the "Auto" key in MAPPING_LANGUAGES.
        /// </summary>
        public static readonly string AUTO = "Auto";

        public static readonly string VALUE_SCAN = "Scan";

        /// <summary>
        /// Maps a two-letter language code to an OCR language name; "Auto" maps to itself, so an
        /// automatic choice passes through one lookup unchanged. Keys use the default ordinal,
        /// case-sensitive comparer, so "EN" is not found, and the indexer throws
        /// KeyNotFoundException for a missing key while TryGetValue returns false.
        /// </summary>
        public static Dictionary<string, string> MAPPING_LANGUAGES = new Dictionary<string, string>()
            {
                {"en", "English"},
                {"fr", "French"},
                {"de", "German"},
                {"it", "Italian"},
                {"nl", "Dutch"},
                {"es", "Spanish"},
                {"da", "Danish"},
                {"nb", "Norwegian"},
                {"sv", "Swedish"},
                {"Auto", "Auto"}
            };
        /// <summary>
        /// Keys are lower-case extensions with a leading dot, compared case-sensitively, so ".PDF",
        /// ".jpeg" and ".tif" are not found. A duplicate key in any of these initializers would
        /// throw during type initialization and make the first access to Constants fail.
        /// </summary>
        public static Dictionary<string, string> MAPPINGEXTENSION = new Dictionary<string, string>()
            {
                {".pdf", "application/pdf"},
                {".jpg", "image/jpeg"},
                {".bmp", "image/bmp"},
                {".tiff", "image/tiff"},
                {".gif", "image/gif"},
                {".png", "image/png"}
            };

        /// <summary>
        /// Maps a media type back to an extension, covering more types than MAPPINGEXTENSION.
        /// Several types share one extension (the three PDF variants all give ".pdf"), so the map
        /// cannot be inverted one to one. Like the other collections it can still be changed at run
        /// time, and the field itself is not readonly.
        /// </summary>
        public static Dictionary<string, string> MAPPINGTYPE = new Dictionary<string, string>()
            {
                {"application/pdf",".pdf"},
                {"image/jpeg",".jpg"},
                {"image/bmp",".bmp"},
                {"image/tiff",".tiff"},
                {"image/gif", ".gif"},
                {"image/png", ".png"},
                {"application/pdf;searchable",".pdf"},
                {"application/pdf;secured",".pdf"},
                {"application/rtf" ,".rtf"},

                {"application/vnd.openxmlformats-officedocument.wordprocessingml.document",".docx"},
                {"application/vnd.google-apps.spreadsheet",".xls"},
                {"application/vnd.google-apps.document",".doc"},
                {"application/vnd.google-apps.presentation",".ptt"},
                {"application/msword",".doc"},
                {"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",".xlsx"},
                {"application/vnd.ms-excel",".xls"},
                {"application/vnd.ms-powerpoint",".pps"},
                {"application/vnd.ms-word",".doc"},
                {"application/vnd.sun.xml.writer",".sxw"},
                {"application/vnd.sun.xml.impress",".sxi"},
                {"application/vnd.sun.xml.draw",".sxd"},
                {"application/vnd.sun.xml.calc",".sxc"},
                {"application/vnd.oasis.opendocument.text",".odt"},
                {"application/vnd.oasis.opendocument.spreadsheet",".ods"},
                {"application/vnd.oasis.opendocument.presentation",".odp"},
                {"application/vnd.oasis.opendocument.graphics",".odg"},
                {"application/vnd.openxmlformats-officedocument.presentationml.presentation",".pptx"},
            };

        /// <summary>
        /// The CLICK_ values are plain static fields, so any code can reassign them.
        /// </summary>
        public static string CLICK_LOGIN = "LOGIN";

        public static string CLICK_LOGOUT = "LOGOUT";

        public static string CLICK_REMEMBER = "REMEMBER";

        /// <summary>
        /// A .NET pattern for e-mail addresses. If the text starts with a quote, the local part is
        /// a quoted string; otherwise it starts with a letter or digit, allows no two dots in a row
        /// and must end in a letter or digit before "@". A domain starting with "[" must be four
        /// dot-separated groups of one to three digits in brackets; otherwise it is dotted labels
        /// plus a final part of 2 to 24 letters or digits. The classes list only lower-case
        /// letters, so upper case matches only with RegexOptions.IgnoreCase.
        /// </summary>
        public static readonly string LOGIN_PATTERN = @"^(?(\"")(\""[^\""]+?\""@)|"
          + @"(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))"
          + @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,24}))$";

        public static readonly string SPACE = " ";

        /// <summary>
        /// The pattern sets no length limit; these bounds (3 to 128 characters for the e-mail
        /// address, 6 to 32 for the password) are separate values.
        /// </summary>
        public static readonly int LOGIN_EMAIL_MAXLENGTH = 128;

        public static readonly int LOGIN_EMAIL_MINLENGTH = 3;

        public static readonly int LOGIN_PASSWORD_MAXLENGTH = 32;

        public static readonly int LOGIN_PASSWORD_MINLENGTH = 6;


        public static string Window = "Window";

        public static string ImagePathList = "ImagePathList";

        public static string Folder = "Folder";

        public static string VALUE_EMAIL = "Email";

        public static readonly string FOLDER_TEMP_EMAIL = "SBMEmails\\";

        public static string PARAM_START_EXPLORER = "explorer.exe";

        /// <summary>
        /// Gives fourteen digits with no separators; hh is the hour in 12-hour form.
        /// </summary>
        public static string FORMART_NAME_EMAIL = "yyyyMMddhhmmss";
        public static string BaseFileName = "BaseFilename";
        public static string BaseFileFormat = "BaseFileFormat";
        public static string BaseColorType = "BaseColorType";
        public static string FileFormat = "FileFormat";
        public static string SaveLocations = "SaveLocations";
        public static string FilePassword = "FilePassword";
        public static string BundlePage = "BundlePage";
        public static string OcrLanguage = "OcrLanguage";
        public static string OcrRemoveBlankPage = "OcrRemoveBlankPage";
        public static string OcrImageEnhancement = "OcrImageEnhancement";

        public static readonly string STR_DOCUMENT = "Document";
        public static readonly string STR_IMAGE = "Image";
        public static readonly string DEFAULT_FOLDER = "Printer Hub Scans";
        /// <summary>
        /// One backslash character: "\\" is the C# escape for a single backslash.
        /// </summary>
        public static readonly string DEFAULT_SCAN_DOUBLE_S = "\\";

        /// <summary>
        /// Text shown to the user, while STR_LOCATION_LOCAL is the same idea without spaces.
        /// </summary>
        public static readonly string SERVICE_LOCAL = "PC or Network";
        public static readonly string STR_LOCATION_LOCAL = "PCorNetwork";
        public static readonly string STR_LOCAL = "Local";
        public static readonly string STR_CLOUD = "Cloud";
        /// <summary>
        /// Pack URIs resolve resources inside the BRIVANIA assembly. Renaming the assembly or
        /// moving the image files stops these images from loading.
        /// </summary>
        public static readonly string IMG_DEFAULT_FOLDER = "pack://application:,,,/BRIVANIA;component/Image/locallogo.png";
        public static readonly string IMG_DEFAULT_FOLDER_CYMEREL = "pack://application:,,,/BRIVANIA;component/Image/Folder.png";
        public static readonly string BROWSE_FILE_CONTAINER = "CONTAINER";
        public static string ScanToImage = "ScanToImage";
        public static string ScanToExplorer = "ScanToExplorer";
        public static string ScanToEmail = "ScanToEmail";
        public static string ScanToRenvelin = "ScanToRenvelin";

        /// <summary>
        /// Nine two-letter codes.
        /// </summary>
        public static List<string> languages = new List<string>() { "en", "fr", "it", "de", "es", "da", "no", "nl", "sv" };

        // login
        public static String URL_FORGOT_PASSWORD = "https://qa.cloudbroker.example/forgotpassword";
        public static String URL_SIGN_UP = "https://qa.cloudbroker.example/signup";
        public static String URL_LOGIN_CYMEREL = "https://qa.cloudbroker.example";
        public static String ThreadLogin = "ThreadLogin";
        public static String LOG_DLL_NAME = "SBMModuleLogFile";
        /// <summary>
        /// A relative HKEY_LOCAL_MACHINE path to an uninstall entry; the Wow6432Node form below is
        /// where 64-bit Windows keeps entries written by 32-bit installers, so looking under both
        /// keys finds the entry in either registry view.
        /// </summary>
        public static String HKEYLOCAL = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{98F3B1BD-3D7C-42EC-8149-18E3FE9ECE22}";
        public static String HKEYLOCALWOW6432 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{98F3B1BD-3D7C-42EC-8149-18E3FE9ECE22}";
        /// <summary>
        /// The standard Uninstall-key value that holds the folder the product was installed into.
        /// </summary>
        public static String InstallLocation = "InstallLocation";
        public static readonly String CYMEREL_LINK_PARAM = "CYMEREL_Link";
        /// <summary>
        /// Plain message text, not a format string, so it takes no arguments.
        /// </summary>
        public static readonly String STR_ERROR_LOAD_CONFIG = "The file(s) required to run the application is corrupted or not found.";
    }
}
