/*
 * Names the resource entries of the plug-in's UI texts. Each constant's value is its own name, and
 * LocalizeHelper.Content looks it up in the current culture. A missing entry or a failed lookup
 * gives an empty text.
 */
namespace BRIVANIA.Common
{
    /// <summary>
    /// Keys of the UI texts (Languages.resx) read through LocalizeHelper.Content.
    /// </summary>
    public static class LocalizeID
    {
        /// <summary>
        /// The value, not the constant's name, is the lookup key, so it must match a name in
        /// Languages.resx exactly. A view element whose Name equals such a key also gets its text
        /// through Utility.MultiLanguage.
        /// </summary>
        public const string IDS_CANCEL = "IDS_CANCEL";
        /// <summary>
        /// Display texts of scan languages. Only the key picks the text; nothing here maps these
        /// entries to a culture or language code.
        /// </summary>
        public const string IDS_DEFAULT_SCAN_LG_AUTO = "IDS_DEFAULT_SCAN_LG_AUTO";
        public const string IDS_DEFAULT_SCAN_LG_DAN = "IDS_DEFAULT_SCAN_LG_DAN";
        public const string IDS_DEFAULT_SCAN_LG_DUT = "IDS_DEFAULT_SCAN_LG_DUT";
        public const string IDS_DEFAULT_SCAN_LG_ENGLISH = "IDS_DEFAULT_SCAN_LG_ENGLISH";
        public const string IDS_DEFAULT_SCAN_LG_FRE = "IDS_DEFAULT_SCAN_LG_FRE";
        public const string IDS_DEFAULT_SCAN_LG_GERMAN = "IDS_DEFAULT_SCAN_LG_GERMAN";
        public const string IDS_DEFAULT_SCAN_LG_ITA = "IDS_DEFAULT_SCAN_LG_ITA";
        public const string IDS_DEFAULT_SCAN_LG_NOR = "IDS_DEFAULT_SCAN_LG_NOR";
        public const string IDS_DEFAULT_SCAN_LG_SPA = "IDS_DEFAULT_SCAN_LG_SPA";
        public const string IDS_DEFAULT_SCAN_LG_SWE = "IDS_DEFAULT_SCAN_LG_SWE";
        public const string IDS_DEFAUSCAN_BTNSAVE = "IDS_DEFAUSCAN_BTNSAVE";
        public const string IDS_DISCARD = "IDS_DISCARD";
        public const string IDS_LEAR_MORE = "IDS_LEAR_MORE";
        /// <summary>
        /// The same string as MessageID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, so both constants read
        /// one resource entry.
        /// </summary>
        public const string IDS_LOGIN_EMAIL_PASSWORD_INCORRECT = "IDS_LOGIN_EMAIL_PASSWORD_INCORRECT";
        public const string IDS_LOGIN_NETWORK_ERROR = "IDS_LOGIN_NETWORK_ERROR";
        public const string IDS_LOGIN_SIGNUP = "IDS_LOGIN_SIGNUP";
        public const string IDS_NO = "IDS_NO";
        public const string IDS_OK = "IDS_OK";
        public const string IDS_RETRY = "IDS_RETRY";
        public const string IDS_SBM_FAILED_TO_SAVE_DOCUMENT = "IDS_SBM_FAILED_TO_SAVE_DOCUMENT";
        public const string IDS_SBM_SAVE_COMPLETED = "IDS_SBM_SAVE_COMPLETED";
        public const string IDS_SBM_SAVE_DOCUMENT = "IDS_SBM_SAVE_DOCUMENT";
        /// <summary>
        /// Texts of the image formats. These keys are separate from the format id that
        /// Utility.GetImageType parses.
        /// </summary>
        public const string IDS_SCAN_BMP = "IDS_SCAN_BMP";
        public const string IDS_SCAN_GIF = "IDS_SCAN_GIF";
        public const string IDS_SCAN_JPG = "IDS_SCAN_JPG";
        public const string IDS_SCAN_PDF = "IDS_SCAN_PDF";
        public const string IDS_SCAN_PNG = "IDS_SCAN_PNG";
        public const string IDS_SCAN_TIFF = "IDS_SCAN_TIFF";
        public const string IDS_UPLOADING_DOCUMENT = "IDS_UPLOADING_DOCUMENT";
        public const string IDS_YES = "IDS_YES";
        /// <summary>
        /// The MSG_ prefix does not change the lookup: these keys go through the same resource
        /// manager and culture as the IDS_ ones.
        /// </summary>
        public const string MSG_DONOT_SHOW_MESS_AGAIN = "MSG_DONOT_SHOW_MESS_AGAIN";
        public const string MSG_HEADER_NOT_HAVE_PERMISSION_SAVE = "MSG_HEADER_NOT_HAVE_PERMISSION_SAVE";
        public const string MSG_NOT_HAVE_PERMISSION_SAVE = "MSG_NOT_HAVE_PERMISSION_SAVE";
        public const string MSG_OCRSCAN_FILETYPE_DOC = "MSG_OCRSCAN_FILETYPE_DOC";
        public const string MSG_OCRSCAN_FILETYPE_DOCX = "MSG_OCRSCAN_FILETYPE_DOCX";
        public const string MSG_OCRSCAN_FILETYPE_PDF_SEARCHABLE = "MSG_OCRSCAN_FILETYPE_PDF_SEARCHABLE";
        public const string MSG_OCRSCAN_FILETYPE_PPTX = "MSG_OCRSCAN_FILETYPE_PPTX";
        public const string MSG_OCRSCAN_FILETYPE_RTF = "MSG_OCRSCAN_FILETYPE_RTF";
        public const string MSG_OCRSCAN_FILETYPE_XLS = "MSG_OCRSCAN_FILETYPE_XLS";
        public const string MSG_OCRSCAN_FILETYPE_XLSX = "MSG_OCRSCAN_FILETYPE_XLSX";
    }
}
