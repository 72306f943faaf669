using System;
using System.Globalization;
using System.Resources;

namespace BRIVANIA.Common
{
    /// <summary>
    /// UI texts of the plug-in by key, in the language of SBMData.Language (Languages.resx; a missing key gives an empty text).
    /// </summary>
    public static class LocalizeHelper
    {
        private static readonly ResourceManager m_resources = new ResourceManager("BRIVANIA.Common.Languages", typeof(LocalizeHelper).Assembly);
        private static CultureInfo m_culture = CultureInfo.InvariantCulture;

        /// <summary>
        /// Two-letter language of the texts and of the cloud requests.
        /// </summary>
        public static string CurrentLanguages { get; private set; } = Constants.VALUE_LANGUAGE_EN;

        /// <summary>
        /// Takes the language of the user's UI culture when the plug-in has one, else English.
        /// </summary>
        public static void Initialize()
        {
            string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            SBMData.Language = Constants.languages.Contains(lang) ? lang : Constants.VALUE_LANGUAGE_EN;
            SetCurrentLanguages();
        }

        public static void SetCurrentLanguages()
        {
            CurrentLanguages = string.IsNullOrEmpty(SBMData.Language) ? Constants.VALUE_LANGUAGE_EN : SBMData.Language;
            try
            {
                m_culture = new CultureInfo(CurrentLanguages);
            }
            catch (CultureNotFoundException)
            {
                m_culture = CultureInfo.InvariantCulture;
            }
        }

        public static string Content(string id)
        {
            try
            {
                return m_resources.GetString(id, m_culture) ?? string.Empty;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return string.Empty;
            }
        }
    }
}
