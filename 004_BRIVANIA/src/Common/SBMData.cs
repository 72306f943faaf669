namespace BRIVANIA.Common
{
    /// <summary>
    /// State of the plug-in shared by the service, the dialogs and the lists: the cloud login and the UI language.
    /// </summary>
    public static class SBMData
    {
        public static bool IsLogined { get; set; }

        public static string CymerelAccountName { get; set; }

        /// <summary>
        /// Two-letter language of the texts (see Constants.languages).
        /// </summary>
        public static string Language { get; set; }

        /// <summary>
        /// "language-location" of the user, e.g. "en-US".
        /// </summary>
        public static string m_currentLanguageAndLocation = System.Globalization.CultureInfo.CurrentUICulture.Name;
    }
}
