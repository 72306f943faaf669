/*
 * Defines string identifiers for user-facing messages as static readonly fields, grouped under
 * numbered MSG000NN marker comments. Most groups hold a title or header identifier and a content
 * identifier, but some hold one, three or four. Most values equal their field names, but several
 * differ, and a few fields share one value, so two different fields can yield the same identifier.
 * The fields are static readonly rather than const, so their values are read at run time instead
 * of being copied into calling code when it is compiled.
 */
namespace TELRORIX
{
    /// <summary>
    /// Every member is static, so the type is used through its name and never through an instance;
    /// each field is assigned once when the type is initialized and cannot be reassigned
    /// afterwards.
    /// </summary>
    public class MessageID
    {
        //MSG00001
        public static readonly string MSG_ERROR_LOAD_CONFIG = "MSG_ERROR_LOAD_CONFIG";
        //MSG00002
        public static readonly string MSG_ERROR_MAIN = "MSG_ERROR_MAIN";
        //MSG00003
        public static readonly string MSG_ERROR_ACCESS_FILE_FOLDER = "MSG_ERROR_ACCESS_FILE_FOLDER";
        //MSG00004
        public static readonly string MSG_NOT_ENOUGH_SPACE = "MSG_NOT_ENOUGH_SPACE";
        /// <summary>
        /// Second identifier of group MSG00004; nothing in the type links the fields of a group, so
        /// the pairing exists only in the marker comments and the names.
        /// </summary>
        public static readonly string MSG_TIT_NOT_ENOUGH_SPACE = "MSG_TIT_NOT_ENOUGH_SPACE";
        //MSG00005
        public static readonly string MSG_NOT_HAVE_PERMISSION_SAVE = "MSG_NOT_HAVE_PERMISSION_SAVE";
        /// <summary>
        /// Here the header identifier follows its content identifier, the reverse of the MSG00004
        /// order, so a field's position inside a group does not tell which role it has.
        /// </summary>
        public static readonly string MSG_HEADER_NOT_HAVE_PERMISSION_SAVE = "MSG_HEADER_NOT_HAVE_PERMISSION_SAVE";
        //MSG00006
        public static readonly string MSG_OTHER_ERROR = "MSG_OTHER_ERROR";
        /// <summary>
        /// The markers go from MSG00006 to MSG00008 with no MSG00007, and MSG00016 is also absent,
        /// so the numbers are labels and not a count of groups.
        /// </summary>
        public static readonly string MSG_TIT_WIA_ERROR_OTHER = "MSG_TIT_WIA_ERROR_OTHER";
        //MSG00008
        public static readonly string MSG_OUT_OF_MEMORY = "MSG_SCANERR_INSUFFICIENT_MEMORY";
        public static readonly string MSG_TIT_WIA_OUT_OF_MEMORY = "";
        //MSG00009
        public static readonly string MSG_UPLOAD_DOCHUB_ERROR = "MSG_UPLOAD_DOCHUB_ERROR";
        /// <summary>
        /// Value matches the field name, as it does for most fields; where the two differ, callers
        /// get the stored value, so renaming a field and changing its value are separate edits.
        /// </summary>
        public static readonly string MSG_TIT_UPLOAD_DOCHUB_ERROR = "MSG_TIT_UPLOAD_DOCHUB_ERROR";
        //MSG00010
        public static readonly string MSG_DOWNLOAD_UPDATE_FILE_ERROR = "MSG_DOWNLOAD_UPDATE_FILE_ERROR";
        /// <summary>
        /// Value is not built from the field name: it equals the value of
        /// IDS_TITLE_ERROR_UNABLE_DOWNLOAD_FILE in group MSG00064, so both fields yield the same
        /// identifier, and editing one string leaves the other unchanged.
        /// </summary>
        public static readonly string MSG_TIT_UPDATE_FIRM_WARE_ERROR = "IDS_TITLE_ERROR_UNABLE_DOWNLOAD_FILE";
        //MSG00011
        public static readonly string MSG_CONTENT_INSUFFICIENT = "IDS_CONTENT_INSUFFICIENT";
        //MSG00012
        public static readonly string MSG_HEADER_JOB_IN_PROGRESS = "MSG_HEADER_JOB_IN_PROGRESS";
        public static readonly string MSG_JOB_IN_PROGRESS = "MSG_JOB_IN_PROGRESS";
        //MSG00013
        public static readonly string MSG_UPDATE_FIRM_WARE_ERROR = "MSG_UPDATE_FIRM_WARE_ERROR";
        /// <summary>
        /// Group MSG00013 holds two identifiers whose values match their own names; neither field
        /// carries a title or header prefix.
        /// </summary>
        public static readonly string MSG_DOWNLOAD_FAIL = "MSG_DOWNLOAD_FAIL";
        //MSG00014
        public static readonly string MSG_DOWNLOAD_DPM_UPDATE_FILE_ERROR = "MSG_DOWNLOAD_DPM_UPDATE_FILE_ERROR";
        public static readonly string MSG_UPDATE_DPM_ERROR = "MSG_UPDATE_DPM_ERROR";
        //MSG00015
        public static readonly string MSG_CONFIRM_DPM_UPDATE = "MSG_CONFIRM_DPM_UPDATE";
        /// <summary>
        /// Group MSG00015 holds a CONFIRM and an ALERT identifier rather than a title and content
        /// pair.
        /// </summary>
        public static readonly string MSG_ALERT_DPM_UPDATE = "MSG_ALERT_DPM_UPDATE";
        //MSG00017
        public static readonly string MSG_NETWORK_ERROR_UPDATE = "MSG_NETWORK_ERROR_UPDATE";
        //MSG00018
        public static readonly string MSG_CONTENT_UNABLE_TO_COMMUNICATE_CYMEREL = "MSG_CONTENT_UNABLE_TO_COMMUNICATE_CYMEREL";
        //MSG00019
        public static readonly string MSG_INSUFFICIENT_DISK_SPACE_TITLE = "MSG_INSUFFICIENT_DISK_SPACE_TITLE";
        /// <summary>
        /// The browse-file case in group MSG00061 uses its own content identifier and does not
        /// reuse this one.
        /// </summary>
        public static readonly string MSG_INSUFFICIENT_DISK_SPACE_CONTENT = "MSG_INSUFFICIENT_DISK_SPACE_CONTENT";
        //MSG00020
        public static readonly string MSG_ERRORS_FROM_SERVICE_HEADER = "MSG_ERRORS_FROM_SERVICE_HEADER";
        public static readonly string MSG_TIT_IDS_ERRORS_FROM_SERVICE = "MSG_TIT_IDS_ERRORS_FROM_SERVICE";
        //MSG00021
        public static readonly string MSG_HEADER_CANT_FIND_SCANNER = "MSG_HEADER_CANT_FIND_SCANNER";
        public static readonly string MSG_CANT_FIND_SCANNER = "MSG_CANT_FIND_SCANNER";
        //MSG00022
        public static readonly string MSG_SAVE_FAVORITE_SETTING_BUSY = "MSG_SAVE_FAVORITE_SETTING_BUSY";
        //MSG00023
        public static readonly string MSG_SAVE_FAVORITE_SETTING_ERROR = "MSG_SAVE_FAVORITE_SETTING_ERROR";
        //MSG00024
        public static readonly string MSG_HEADER_SAVE_FAVORITE_SETTING_CHANGE_DEFAULT_VALUE = "MSG_HEADER_SAVE_FAVORITE_SETTING_CHANGE_DEFAULT_VALUE";
        public static readonly string MSG_SAVE_FAVORITE_SETTING_CHANGE_DEFAULT_VALUE = "MSG_SAVE_FAVORITE_SETTING_CHANGE_DEFAULT_VALUE";
        //MSG00025
        public static readonly string MSG_WARNING_BROWSE_FILE_VALUE = "MSG_WARNING_BROWSE_FILE_VALUE";
        //MSG00026
        public static readonly string IDS_SEARCH_TIME_OUT_CONTENT = "IDS_SEARCH_TIME_OUT_CONTENT";
        //MSG00027
        public static readonly string MSG_SEARCH_FILE_CONTENT = "MSG_SEARCH_FILE_CONTENT";
        //MSG00028
        public static readonly string MSG_UNABLE_CREATE_FAV_CONTENT = "MSG_UNABLE_CREATE_FAV_CONTENT";
        //MSG00029
        public static readonly string MSG_UNABLE_CREATE_FAV_CYMEREL_CONTENT = "MSG_UNABLE_CREATE_FAV_CYMEREL_CONTENT";
        //MSG00030
        public static readonly string MSG_WARNNING_NOT_SAVE_IMAGE = "MSG_WARNNING_NOT_SAVE_IMAGE";
        /// <summary>
        /// Group MSG00030 has three identifiers, and each value matches its field name.
        /// </summary>
        public static readonly string MSG_SCANNER_IMG_NOT_SAVE = "MSG_SCANNER_IMG_NOT_SAVE";
        public static readonly string MSG_TIT_NOT_SAVE_IMAGE = "MSG_TIT_NOT_SAVE_IMAGE";
        //MSG00031
        public static readonly string IDS_CONFIRM_DELETE_FAVORITE = "IDS_CONFIRM_DELETE_FAVORITE";
        //MSG00032
        public static readonly string MSG_WARNNING_FILE_NAME = "MSG_WARNNING_FILE_NAME";
        public static readonly string MSG_WARNNING_NAME = "MSG_WARNNING_NAME";
        //MSG00033
        public static readonly string MSG_ERRORS_SAME_CUSTOM_NAME = "IDS_ERRORS_SAME_CUSTOM_NAME";
        //MSG00034
        public static readonly string MSG_WARNING_EMPTY_FAVORITE_NAME = "MSG_WARNING_EMPTY_FAVORITE_NAME";
        //MSG00035
        public static readonly string MSG_WARNING_SUBJECT_EMAIL = "MSG_WARNING_SUBJECT_EMAIL";
        public static readonly string MSG_SUBJECT_FIELD_BLANK = "MSG_SUBJECT_FIELD_BLANK";
        public static readonly string MSG_HEADER_SUBJECT_FIELD_BLANK = "MSG_HEADER_SUBJECT_FIELD_BLANK";
        /// <summary>
        /// Group MSG00035 has four identifiers, forming two title and content pairs, one for the
        /// subject warning and one for the blank subject; the second header comes last.
        /// </summary>
        public static readonly string MSG_HEADER_WARNING_SUBJECT_EMAIL = "MSG_HEADER_WARNING_SUBJECT_EMAIL";
        //MSG00036
        public static readonly string MSG_TITLE_COPY_FILE_ERROR = "MSG_TITLE_COPY_FILE_ERROR";
        public static readonly string MSG_CONTENT_COPY_FILE_ERROR = "MSG_CONTENT_COPY_FILE_ERROR";
        //MSG00037
        public static readonly string MSG_TITLE_EMAIL_ERROR = "MSG_TITLE_EMAIL_ERROR";
        public static readonly string MSG_CONTENT_EMAIL_ERROR = "MSG_CONTENT_EMAIL_ERROR";
        //MSG00038
        public static readonly string MSG_TITLE_EMAIL_TOO_LARGE = "MSG_EMAIL_TOO_LARGE";
        /// <summary>
        /// The title field above holds MSG_EMAIL_TOO_LARGE, and this value adds a _CONTENT suffix
        /// to it instead of following the field name, so the pair differs only by that suffix.
        /// </summary>
        public static readonly string MSG_CONTENT_EMAIL_TOO_LARGE = "MSG_EMAIL_TOO_LARGE_CONTENT";
        //MSG00039
        public static readonly string MSG_HEADER_EMAIL_CANNOT_ATTACK_FILE = "MSG_HEADER_EMAIL_CANNOT_ATTACK_FILE";
        public static readonly string MSG_CONTENT_EMAIL_CANNOT_ATTACK_FILE = "MSG_CONTENT_EMAIL_CANNOT_ATTACK_FILE";
        //MSG00040
        public static readonly string MSG_TITLE_EMAIL_BROWSEFILE_TOO_LARGE = "";
        /// <summary>
        /// Value does not follow the field name; it names a browse-file identifier under an
        /// email-content field.
        /// </summary>
        public static readonly string MSG_CONTENT_EMAIL_BROWSEFILE_TOO_LARGE = "MSG_BROWSEFILE_CANT_ATTACK_FILE_TOO_LARGE";
        //MSG00041
        public static readonly string MSG_CONTENT_EMAIL_TOO_LARGE_OR_NOEMAIL = "MSG_CONTENT_EMAIL_TOO_LARGE_OR_NOEMAIL";
        //MSG00042
        public static readonly string MSG_TITLE_MAX_CYMEREL_FILE = "MSG_TITLE_MAX_CYMEREL_FILE";
        /// <summary>
        /// Content paired with MSG_TITLE_MAX_CYMEREL_FILE.
        /// </summary>
        public static readonly string MSG_CONTENT_MAX_CYMEREL_FILE = "MSG_CONTENT_MAX_CYMEREL_FILE";
        //MSG00043
        public static readonly string MSG_TITLE_CANNOT_DIPLAY_FILE = "MSG_TITLE_CANNOT_DIPLAY_FILE";
        public static readonly string MSG_CONTENT_CANNOT_DIPLAY_FILE = "MSG_CONTENT_CANNOT_DIPLAY_FILE";
        
        /// <summary>
        /// This field and the next two sit outside every numbered group; their values still match
        /// their names.
        /// </summary>
        public static readonly string MSG_CONFIRM_LOGOUT = "MSG_CONFIRM_LOGOUT";
        public static readonly string IDS_HUB_HEADER = "IDS_HUB_HEADER";
        public static readonly string MSG_CONFIRM_EXSIT = "MSG_CONFIRM_EXSIT";
        
        //MSG00044
        public static readonly string MSG_CONFIRM_CANCEL_UPDATE_FW_PRINTER = "MSG_CANCEL_DOWNLOAD_NEW_FRW";
        /// <summary>
        /// Like the field above it, this value differs from the field name, so a search for the
        /// stored identifier will not find the field by its name.
        /// </summary>
        public static readonly string IDS_PRINTER_UPDATING_NEW_FW = "MSG_CANT_CANCEL_THE_FW";
        public static readonly string MSG_CONFIRM_UPDATE = "MSG_CONFIRM_UPDATE";
        //MSG00045
        public static readonly string MSG_CONFIRM_CANCEL_UPDATE_DMP_PRINTER = "MSG_CONFIRM_CANCEL_UPDATE_DMP_PRINTER";
        public static readonly string MSG_CONFIRM_UPDATE_DMP_PRINTER = "MSG_CONFIRM_UPDATE_DMP_PRINTER";
        //MSG00046
        public static readonly string MSG_CLOSE_APP_TO_UPDATE_SW_HEADER = "IDS_CLOSE_APP_TO_UPDATE_SW_HEADER";
        /// <summary>
        /// Both MSG00046 fields hold IDS_-prefixed values, although their names start with MSG_.
        /// </summary>
        public static readonly string MSG_CLOSE_APP_TO_UPDATE_SW = "IDS_CLOSE_APP_TO_UPDATE_SW";
        //MSG00047
        public static readonly string MSG_TITLE_ERROR = "MSG_TITLE_ERROR";
        //MSG00048
        public static readonly string MSG_TITLE_ERROR_FILE_ACCESS = "MSG_TITLE_ERROR_FILE_ACCESS";
        //MSG00049
        public static readonly string IDS_FILE_NOT_FOUND = "IDS_FILE_NOT_FOUND";
        //MSG00050
        public static readonly string MSG_FILE_FORMAT_IS_NOT_SUPPORTED = "MSG_FILE_FORMAT_IS_NOT_SUPPORTED";
        //MSG00051
        public static readonly string MSG_NETWORK_CONNECTION_ERROR_HEADER = "MSG_NETWORK_CONNECTION_ERROR_HEADER";
        public static readonly string MSG_NETWORK_CONNECTION_ERROR_CONTENT = "MSG_NETWORK_CONNECTION_ERROR_CONTENT";
        //MSG00052
        public static readonly string MSG_TITLE_ERROR_NETWORK = "MSG_TITLE_ERROR_NETWORK";
        /// <summary>
        /// Value equals that of MSG_NETWORK_ERROR_UPDATE in group MSG00017, so both fields yield
        /// the same identifier; changing one string does not change the other.
        /// </summary>
        public static readonly string MSG_CONTENT_ERROR_NETWORK = "MSG_NETWORK_ERROR_UPDATE";
        //MSG00053
        public static readonly string MSG_UNABLE_CONTACT_SERVER_HEADER = "MSG_UNABLE_CONTACT_SERVER_HEADER";
        public static readonly string MSG_UNABLE_CONTACT_SERVER_CONTENT = "MSG_UNABLE_CONTACT_SERVER_CONTENT";
        //MSG00054
        public static readonly string MSG_TITLE_WARNING = "MSG_TITLE_WARNING";
        //MSG00055
        public static readonly string IDS_SEARCH_TIME_OUT_HEADER = "IDS_SEARCH_TIME_OUT_HEADER";
        //MSG00056
        public static readonly string IDS_LOGIN_EMAIL_PASSWORD_INCORRECT_HEADER = "IDS_LOGIN_EMAIL_PASSWORD_INCORRECT_HEADER";
        public static readonly string IDS_LOGIN_EMAIL_PASSWORD_INCORRECT = "IDS_LOGIN_EMAIL_PASSWORD_INCORRECT";
        //MSG00057
        public static readonly string MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE = "MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE";
        /// <summary>
        /// Value does not follow the field name and does not match the wording of its title field
        /// above; anything that resolves this field gets that stored identifier.
        /// </summary>
        public static readonly string MSG_CONTENT_SERVICE_IS_CURRENTLY_UNAVAILABLE = "MSG_CANNER_BUSY";
        //MSG00058
        public static readonly string MSG_SEARCH_FILE_HEADER = "MSG_SEARCH_FILE_HEADER";
        //MSG00059
        public static readonly string MSG_UNABLE_CREATE_FAV_HEADER = "MSG_UNABLE_CREATE_FAV_HEADER";
        //MSG00060
        public static readonly string MSG_TITLE_NO_LINK_PRINTER = "MSG_TITLE_NO_LINK_PRINTER";
        public static readonly string MSG_CONTENT_NO_LINK_PRINTER = "MSG_CONTENT_NO_LINK_PRINTER";
        //MSG00061
        public static readonly string IDS_CONTENT_INSUFFICIENT = "IDS_CONTENT_INSUFFICIENT";        
        /// <summary>
        /// The field just above has the same value as MSG_CONTENT_INSUFFICIENT in group MSG00011,
        /// so groups MSG00011 and MSG00061 share that content identifier, while this field has a
        /// browse-file identifier of its own.
        /// </summary>
        public static readonly string MSG_BROWSE_FILE_INSUFFICIENT_DISK_SPACE_CONTENT = "MSG_BROWSE_FILE_INSUFFICIENT_DISK_SPACE_CONTENT";
        //MSG00062
        public static readonly string MSG_TITLE_ERROR_FOLDER_ACCESS = "MSG_TITLE_ERROR_FOLDER_ACCESS";
        //MSG00063
        public static readonly string MSG_ERROR_ACCESS_FOLDER = "MSG_ERROR_ACCESS_FOLDER";
        //MSG00064
        public static readonly string IDS_TITLE_ERROR_UNABLE_DOWNLOAD_FILE = "IDS_TITLE_ERROR_UNABLE_DOWNLOAD_FILE";
        /// <summary>
        /// Paired with IDS_TITLE_ERROR_UNABLE_DOWNLOAD_FILE above, whose value
        /// MSG_TIT_UPDATE_FIRM_WARE_ERROR also holds.
        /// </summary>
        public static readonly string MSG_CONTENT_ERROR_UNABLE_DOWNLOAD_FILE = "MSG_CONTENT_ERROR_UNABLE_DOWNLOAD_FILE";
        //MSG00065
        public static readonly string IDS_BRS_LIST_FOUND = "IDS_BRS_LIST_FOUND";
        //MSG00066
        public static readonly string IDS_UPDATE_CANNOT_COMMUNICATE_SERVER = "IDS_UPDATE_CANNOT_COMMUNICATE_SERVER";
        //MSG00067
        public static readonly string MSG_HEADER_UNABLE_FIND_UTLITY = "MSG_HEADER_UNABLE_FIND_UTLITY";
        public static readonly string MSG_UNABLE_FIND_UTLITY = "MSG_UNABLE_FIND_UTLITY";

        /// <summary>
        /// The last two identifiers have no group marker.
        /// </summary>
        public static readonly string MSG_CONFIRM_CLOSE_HEADER = "MSG_CONFIRM_CLOSE_HEADER";

        public static readonly string MSG_CONFIRM_CLOSE_CONTENT = "MSG_CONFIRM_CLOSE_CONTENT";
    }
}
