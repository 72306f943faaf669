/*
 * Names the resource entries of the plug-in's message texts. Each value equals its constant's name
 * and is resolved by LocalizeHelper.Content in the current language; a missing entry gives an
 * empty text.
 */
namespace BRIVANIA.Common
{
    /// <summary>
    /// Keys of the message texts (Languages.resx) read through LocalizeHelper.Content.
    /// </summary>
    public static class MessageID
    {
        public const string IDS_FILE_NOT_FOUND = "IDS_FILE_NOT_FOUND";
        /// <summary>
        /// Same key string as LocalizeID.IDS_LOGIN_EMAIL_PASSWORD_INCORRECT, so both constants
        /// point at one entry; changing one value alone splits them.
        /// </summary>
        public const string IDS_LOGIN_EMAIL_PASSWORD_INCORRECT = "IDS_LOGIN_EMAIL_PASSWORD_INCORRECT";
        public const string MSG_CONTENT_EMAIL_ERROR = "MSG_CONTENT_EMAIL_ERROR";
        public const string MSG_CONTENT_EMAIL_EXCEED_ERROR = "MSG_CONTENT_EMAIL_EXCEED_ERROR";
        public const string MSG_CONTENT_UNABLE_TO_COMMUNICATE_CYMEREL = "MSG_CONTENT_UNABLE_TO_COMMUNICATE_CYMEREL";
        /// <summary>
        /// Messages share one resource file with the UI texts, so a key here must not match a
        /// LocalizeID key that is meant for a different text.
        /// </summary>
        public const string MSG_ERRORS_FROM_SERVICE_HEADER = "MSG_ERRORS_FROM_SERVICE_HEADER";
        public const string MSG_ERROR_ACCESS_FOLDER = "MSG_ERROR_ACCESS_FOLDER";
        public const string MSG_ERROR_LOAD_CONFIG = "MSG_ERROR_LOAD_CONFIG";
        public const string MSG_ERROR_MAIN = "MSG_ERROR_MAIN";
        public const string MSG_NETWORK_ERROR_UPDATE = "MSG_NETWORK_ERROR_UPDATE";
        public const string MSG_TITLE_EMAIL_ERROR = "MSG_TITLE_EMAIL_ERROR";
        public const string MSG_TITLE_EMAIL_EXCEED_ERROR = "MSG_TITLE_EMAIL_EXCEED_ERROR";
        public const string MSG_TITLE_ERROR_FILE_ACCESS = "MSG_TITLE_ERROR_FILE_ACCESS";
        public const string MSG_TITLE_ERROR_FOLDER_ACCESS = "MSG_TITLE_ERROR_FOLDER_ACCESS";
        public const string MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE = "MSG_TITLE_SERVICE_IS_CURRENTLY_UNAVAILABLE";
    }
}
