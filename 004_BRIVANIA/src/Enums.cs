/*
 * Declares the status codes, error codes and option values shared across the program, including
 * the BROWSEFILEERROR results that the save-location access check compares against.
 */
namespace BRIVANIA
{
    public enum APPSETTINGTYPE
    {
        CURRENT_PRINTER = 0,
        LATEST_VERSION = 1,
        GENERAL = 2,
        DEFAULT = 3,
        COMMONUPDATE = 4,
        DOCUMENTPRINTER201 = 5,
        DOCUMENTPRINTER212 = 6,
        DOCUMENTPRINTER2665 = 7,
        COMMONSOFTWARE = 8,
        FIRMWAREUPDATE = 9,
        LASTCHECKINI = 10,
        FLAGDPM = 11,
        FLAGSERVICE = 12,
        INSTALL = 13,
        LINK_SUPPORT = 14,
        ALERT_DATA = 15,
        RENVELIN = 16,
    }

    /// <summary>
    /// SUCCESS is zero and failures are negative, except ERROR_NO_MORE_ITEMS, which is the only
    /// positive value. -3 is not used, so the values are neither contiguous nor usable as indexes.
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
        ERROR_NO_MORE_ITEMS = 259,
    }

    /// <summary>
    /// CANCEL is positive, so a test for values below zero separates failures from cancellation.
    /// </summary>
    public enum CYMEREL_FAVORITE_ERROR
    {
        CANCEL = 1,
        SUCCESS = 0,
        NETWORK_ERROR = -1,
        TIMEOUT_ERROR = -2,
        USER_PASS_INCORRECT = -3,
        NO_SUCH_RESOURCE = -4,
    }

    /// <summary>
    /// Unlike the neighbouring error enums, failures here are positive, so a below-zero test finds
    /// none of them.
    /// </summary>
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
    /// As in CYMEREL_FAVORITE_ERROR, CANCEL is 1 and failures are negative.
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
    }

    internal enum ERRORCODE
    {
        TIMEOUT = -3,
        NETWORK_ERROR = -2,
        ACCOUNT_INCORRECT = -1,
        SUCCESS = 0,
        PROXY_REQUIRED = 1,
    }

    /// <summary>
    /// DEFAULT is 0, which is also the value of default(IMAGE_TYPE) and of any unset field of this
    /// type.
    /// </summary>
    public enum IMAGE_TYPE
    {
        DEFAULT = 0,
        PDF = 1,
        BMP = 2,
        TIFF = 3,
        GIF = 4,
        PNG = 5,
        JPG = 6,
    }

    public enum Platform
    {
        x86 = 0,
        ARM = 1,
        x64 = 2,
        IA64 = 3,
        Unknown = 4,
    }

    /// <summary>
    /// All values are non-negative, and only SAVE_SCAN_SUCCESS is zero.
    /// </summary>
    public enum SAVE_SCAN_STATUS
    {
        SAVE_SCAN_SUCCESS = 0,
        SAVE_SCAN_CANCEL = 1,
        SAVE_SCAN_ERROR = 2,
        FULL_DISK_SPACE = 3,
        NOT_ENOUGH_SPACE = 4,
        NETWORK_ERROR = 5,
        PERMISSION = 6,
        FOLDER_EXIST = 7,
        UPLOAD_ERROR = 8,
        LOCALOCR_DOWNLOAD_ERROR = 9,
        LOCALOCR_UPLOAD_ERROR = 10,
        OTHER = 11,
    }

    /// <summary>
    /// Same sign layout as CYMEREL_FAVORITE_ERROR: CANCEL is 1, SUCCESS is 0, and failures run from
    /// -1 downward.
    /// </summary>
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
}
