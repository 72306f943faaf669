/*
 * Holds the named code sets that the program's pages, services and dialogs pass between each other
 * as results, modes, states and setting keys. In many of these enums, two or more names share one
 * number: SUCCESS, NO_ERROR and OK-style aliases all sit at 0, and some modes reuse numbers from
 * other groups. A switch therefore cannot have case labels for two aliases of the same value.
 * Converting such a value back with ToString may give any of its names. Most failure codes are
 * negative, with CANCEL or other non-failure outcomes at positive numbers.
 */
namespace RENTAVEX
{
    internal enum APPSETTINGTYPE
    {
        CURRENT_PRINTER = 0,
        LATEST_VERSION = 1,
        GENERAL = 2,
        DEFAULT = 3,
        COMMONUPDATE = 4,
        DOCUMENTPRINTER201 = 5,
        DOCUMENTPRINTER212 = 6,
    }

    public enum AUTO_SCAN_MODE
    {
        NONE = 0,
        SCAN = 1,
        SCANNING = 2,
        COMPLETE = 3,
    }

    /// <summary>
    /// Numbering starts at 1, so default(BROWSEFILECOLUMN) and an unset field hold 0, which has no
    /// name here.
    /// </summary>
    public enum BROWSEFILECOLUMN
    {
        TYPE = 1,
        NAME = 2,
        UPDATE = 3,
        SIZE = 4,
        LOCATION = 5,
    }

    public enum BROWSEFILEEMODE
    {
        THUMBNAIL = 0,
        TITLE = 1,
        LIST = 2,
    }

    /// <summary>
    /// Failures run from -1 down to -19, and no member is -3. ERROR_NO_MORE_ITEMS and OTHER are the
    /// only positive codes, so testing for a negative value does not catch those two.
    /// </summary>
    public enum BROWSEFILEERROR
    {
        SUCCESS = 0,
        NETWORK_ERROR = -1,
        FILE_ERROR = -2,
        FOLDER_ERROR = -4,
        ERRORS_FROM_SERVICE = -5,
        TIMEOUT_ERROR = -6,
        TOKEN_EXPIRED = -7,
        BAD_VALUE = -8,
        USER_PASS_INCORRECT = -9,
        NO_SUCH_RESOURCE = -10,
        COPY = -11,
        UPLOAD = -12,
        NETWORK_NOT_AVAILABLE = -13,
        REQUEST_CANCEL = -14,
        COPY_ERROR_DISK_FULL = -15,
        EMAIL_ERROR = -16,
        DISPLAY_MAX_CYMEREL = -17,
        OUT_OF_MEMORY = -18,
        ERROR_NO_MORE_ITEMS = 259,
        OTHER = 260,
        /// <summary>
        /// NO_ERROR and Success alias SUCCESS at 0, so all three compare equal and a switch can
        /// name only one of them.
        /// </summary>
        NO_ERROR = 0,
        Success = 0,
        UNABLE_DETERMINE_SERVICE = -19,
    }

    /// <summary>
    /// LOCAL, LOCALSERVICE and CONTAINER are one value, 0. CSBSERVICE is 1 and ALL is 3, and no
    /// member is 2.
    /// </summary>
    public enum BROWSEFILETYPE
    {
        LOCAL = 0,
        CSBSERVICE = 1,
        // The browse page's file commands name the local page LOCALSERVICE or CONTAINER.
        LOCALSERVICE = 0,
        CONTAINER = 0,
        ALL = 3,
    }

    public enum CYMEREL_FAVORITE_ERROR
    {
        CANCEL = 1,
        SUCCESS = 0,
        NETWORK_ERROR = -1,
        TIMEOUT_ERROR = -2,
        USER_PASS_INCORRECT = -3,
        NO_SUCH_RESOURCE = -4,
        /// <summary>
        /// CYMEREL_SUCCESS is an alias of SUCCESS, not a separate outcome.
        /// </summary>
        CYMEREL_SUCCESS = 0,
    }

    /// <summary>
    /// BROWSE_FILE and SCAN share 90, so the number alone cannot show which of the two was meant.
    /// </summary>
    public enum DECODEPIXEL
    {
        BROWSE_FILE = 90,
        CHILD = 86,
        ORIGINAL = 116,
        SCAN = 90,
        DISPLAY = 1660,
    }

    public enum DEFAULT_SCAN_MODE
    {
        DEFAULT_SCAN = 0,
        FAVORITE_SCAN = 1,
        BROWSE_FILE = 2,
        /// <summary>
        /// DEFAULT is an alias of DEFAULT_SCAN at 0, which is also the value of an unset field.
        /// </summary>
        DEFAULT = 0,
    }

    public enum DEFAULT_SCAN_SETTINGS
    {
        LANGUAGES = 0,
        SOURCE = 1,
        SERVICE = 2,
        SERVICE_SOURCE = 3,
        COLOR = 4,
        DOCUMENT_SIZE_OF_FEEDER = 5,
        DOCUMENT_SIZE_OF_FLATBED = 6,
        RESOLUTION = 7,
        PAGE_SIZE = 8,
        RESIZE = 9,
    }

    public enum DOCHUBERROR
    {
        SUCCESS = 0,
        UNAUTHORIZED_USER = 1,
        TOKEN_EXPIRED = 2,
        SERVICE_NOT_RESPONDING = 3,
        NO_SUCH_RESOURCE = 4,
        USER_PASS_INCORRECT = 5,
    }

    /// <summary>
    /// CANCEL is 1 and the failures are negative, matching CYMEREL_FAVORITE_ERROR and SEARCHERROR.
    /// </summary>
    public enum DOWNLOADERROR
    {
        CANCEL = 1,
        SUCCESS = 0,
        NETWORK_ERROR = -1,
        DOWNLOAD_ERROR = -2,
        FULL_DISK_SPACE = -3,
        DOWNLOAD_OTHER = -4,
        AUTHORIZED = -5,
        NO_SUCH_RESOURCE = -6,
        EMAIL_ERROR = -7,
        /// <summary>
        /// NO_ERROR aliases SUCCESS at 0; CANCEL at 1 is neither a success nor a negative failure.
        /// </summary>
        NO_ERROR = 0,
    }

    public enum ENHANCEVALUE
    {
        RED = 0,
        BLUE = 1,
        GREEN = 2,
    }

    /// <summary>
    /// Failures are negative, but PROXY_REQUIRED is positive. A check for "less than zero" lets it
    /// through, while comparing against SUCCESS catches it.
    /// </summary>
    internal enum ERRORCODE
    {
        TIMEOUT = -3,
        NETWORK_ERROR = -2,
        ACCOUNT_INCORRECT = -1,
        SUCCESS = 0,
        PROXY_REQUIRED = 1,
    }

    public enum EVENT_CHANGE_SCAN
    {
        HAVE_FAVORITE = 1,
        FAVORITE_GET_ALL_CPL = 2,
        HAVE_SCANNER = 3,
        SCANNER_GET_ALL_CPL = 4,
        DEFAULT_SCAN = 5,
    }

    public enum FAVORITE_ERROR
    {
        SUCCESS = 0,
        BUSY = 1,
        CHANGE_DEFAULT_VALUE = 2,
    }

    internal enum FILENAME_CODE
    {
        MAX_CHARACTERS = 1,
        BAN_CHARACTERS = 2,
    }

    /// <summary>
    /// No member is 0, so an unset HANDLING_STATUS matches neither name.
    /// </summary>
    public enum HANDLING_STATUS
    {
        PAPDER_NOT_EXISTS = 7,
        PAPDER_EXISTS = 5,
    }

    internal enum IMAGE_TYPE
    {
        DEFAULT = 0,
        PDF = 1,
        BMP = 2,
        TIFF = 3,
        GIF = 4,
        PNG = 5,
        JPG = 6,
    }

    public enum MYACTION_MODE
    {
        /// <summary>
        /// The add-favorite codes overlap these: ADD_NEW_FAVOURITE_ITEM equals SCANNER_CHANGE (1)
        /// and ADD_NEW_FAVORITE_ITEM_COMPLETE equals ACTION_CHANGE (2). A receiver that gets 1 or 2
        /// cannot tell the two groups apart.
        /// </summary>
        FAVORITES_CHANGE = 0,
        SCANNER_CHANGE = 1,
        ACTION_CHANGE = 2,
        // The codes that MyActionCtrl reports through AddNewFavoritecomplete.
        ADD_NEW_FAVOURITE_ITEM = 1,
        ADD_NEW_FAVORITE_ITEM_COMPLETE = 2,
        CREATE_NEW_SCANCATION = 3,
        GET_SCANNER_COMPLETE = 4,
    }

    internal enum PIXELFORMAT
    {
        BLACK_WHILE = 1,
        GRAY = 2,
        COLOR = 3,
        OTHER = 4,
    }

    public enum PLUGIN_TYPE
    {
        PRINTER = 0,
        SCAN = 1,
    }

    internal enum PRINTERMODE
    {
        USB = 0,
        NET_WORK = 1,
        OTHER = 2,
    }

    public enum SAVE_SCAN_STATUS
    {
        SAVE_SCAN_SUCCESS = 0,
        SAVE_SCAN_ERROR = 1,
        FULL_DISK_SPACE = 2,
        NOT_ENOUGH_SPACE = 3,
        NETWORK_ERROR = 4,
        PERMISSION = 5,
        FOLDER_EXIST = 6,
        UPLOAD_ERROR = 7,
        LOCALOCR_DOWNLOAD_ERROR = 8,
        LOCALOCR_UPLOAD_ERROR = 9,
        OUT_OF_MEMORY = 10,
        OTHER = 11,
        /// <summary>
        /// OK, SAVE_SCAN_SUCCES and RETURN_CODE are all aliases of SAVE_SCAN_SUCCESS at 0.
        /// </summary>
        OK = 0,
        SAVE_SCAN_SUCCES = 0,
        RETURN_CODE = 0,
    }

    /// <summary>
    /// Here 0 is MSG_WIA_ERROR_OTHER, not success. WIA and SCANNER_OK both equal -1, and
    /// MSG_EN_SUCCESS is 1, so the usual "0 means success" rule of the other enums does not hold.
    /// </summary>
    public enum SCANERRORCODE
    {
        WIA = -1,
        MSG_WIA_ERROR_OTHER = 0,
        MSG_WIA_ERROR_CONNECT = 99,
        MSG_CANNER_BUSY = 6,
        MSG_WIA_ERROR_DEVICE_COMMUNICATION = 10,
        MSG_WIA_ERROR_OFFLINE = 5,
        MSG_WIA_ERROR_PAPER_EMPTY = 3,
        IDS_CONTENT_INSUFFICIENT = 7,
        WIA_STOP_SCANNING = 100,
        WIA_SCANNER_STOPPED = 111,
        WIA_PAPER_EXIST = 120,
        WIA_DETECT_ERROR = 121,
        MSG_CANT_SCAN_NOW = 122,
        MSG_EN_SUCCESS = 1,
        SCANNER_OK = -1,
    }

    public enum SCANNER_SUPPORTED
    {
        SCAN_COMPLETE = -15,
        GET_SUPPORT_SCAN_ERROR = -16,
    }

    public enum SCANTAG
    {
        ROTATE = 0,
        CROP = 1,
        ENHANCE = 2,
        RESIZE = 3,
        SETTINGS = 4,
        SAVEOPTION = 5,
    }

    /// <summary>
    /// Numbers 0 to 5 match SCANTAG member for member, and OTHER (6) is added. A SCANTAG cast to
    /// SCANTAG_ACTIVE keeps its name.
    /// </summary>
    public enum SCANTAG_ACTIVE
    {
        ROTATE = 0,
        CROP = 1,
        ENHANCE = 2,
        RESIZE = 3,
        SETTINGS = 4,
        SAVEOPTION = 5,
        OTHER = 6,
    }

    public enum SCAN_UTIL_CHANGE_VALUE
    {
        SAVE = 0,
        REVERT = 1,
        EMAIL = 2,
    }

    public enum SEARCHERROR
    {
        CANCEL = 1,
        SUCCESS = 0,
        NETWORK_ERROR = -1,
        TIMEOUT_ERROR = -2,
        BAD_VALUE = -3,
        USER_PASS_INCORRECT = -4,
        NO_SUCH_RESOURCE = -5,
    }

    public enum SERVERTYPE
    {
        NOTDEFINED = 0,
        REPOSITORY = 1,
        PRINTER = 2,
    }

    public enum TIMEOUTTYPE
    {
        WIDGET_REPOSITORY_ACCESS_TIMEOUT = 0,
        BACKUP_TIMEOUT = 1,
        GET_PRINTER_INFO_TIMEOUT = 2,
    }

    /// <summary>
    /// The numbers match the message members of SCANERRORCODE (0, 99, 6, 10, 5, 3), and 7 pairs
    /// IDS_CONTENT_INSUFFICIENT with MSG_INSUFFICIENT_DISK_SPACE_TITLE. A code cast between the two
    /// enums lines up a message with its title.
    /// </summary>
    public enum TIT_MSG_SCAN
    {
        MSG_TIT_WIA_ERROR_OTHER = 0,
        MSG_TIT_WIA_ERROR_CONNECT = 99,
        MSG_HEADER_CANNER_BUSY = 6,
        MSG_TIT_WIA_ERROR_DEVICE_COMMUNICATION = 10,
        MSG_TIT_WIA_ERROR_OFFLINE = 5,
        MSG_TIT_WIA_ERROR_PAPER_EMPTY = 3,
        MSG_INSUFFICIENT_DISK_SPACE_TITLE = 7,
    }

    public enum UPLOADERRRORS
    {
        MSG_UPLOAD_IMAGE_SUCCESS = 1,
        MSG_UPLOAD_IMAGE_NOTSUCCESS = 0,
    }

    internal enum USERSETTINGTYPE
    {
        DASH_SETTING = 0,
        SCAN_SETTING_DEFAULT = 1,
        SCAN_SETTING_FAVORITE = 2,
    }

    public enum USER_PROFILES_STATE
    {
        SYNC_BUSY = 0,
        SYNC_SUCESS = 1,
        SYNC_CANCEL = 2,
        SYNC_ERROR = 3,
        SYNC_DELETE_ERROR = 4,
        SYNC_MAXDATA = 5,
    }

    /// <summary>
    /// Enum members are not numbers, so reading 950 or 600 as a size needs a cast to int.
    /// </summary>
    internal enum WIDTHHEIGHTMAINWINDOW
    {
        WIDTH = 950,
        HEIGHT = 600,
    }

    /// <summary>Result of a sign-in started from the file browser.</summary>
    public enum LOGINSTATUSCODE
    {
        OK = 0,
        OUT_OF_SPACE = 1,
        ERRORCONECT = 2,
        ERRORFILE = 3,
    }

    /// <summary>Result of loading the services of the file browser.</summary>
    public enum BROWSEFILEERRORCODE
    {
        OK = 0,
    }

    /// <summary>Text ids of the titles of the setting dialogs.</summary>
    public enum TIT_SETTING
    {
        IDS_CHANSCN_TITLE,
    }

    /// <summary>States of the scan page; their names are the values of Constant.DEFAULT_SCAN_STATUS_*.</summary>
    public enum SCAN_STATUS
    {
        /// <summary>
        /// No numbers are given, so these are 0 to 3 in the listed order; reordering the members
        /// changes their values.
        /// </summary>
        NO_SCAN,
        SCANNING,
        SCAN_COMPLETE,
        UPLOADING,
    }

    /// <summary>Kind of the place a scan is saved to, as BROWSEFILETYPE numbers it.</summary>
    public enum BROWSE_FILE_HEADER_TYPE
    {
        /// <summary>
        /// 0 is the same number as BROWSEFILETYPE.LOCAL.
        /// </summary>
        BROWSE_FILE_HEADER_TYPE_LOCALFILE = 0,
    }
}
