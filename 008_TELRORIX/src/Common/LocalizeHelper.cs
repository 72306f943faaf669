using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TELRORIX.Common
{
    /// <summary>
    /// Texts of the screens by resource key (LocalizeID, MessageID), read from "Languages.ini" beside the program:
    /// one section per language ("[en]", "[fr]" ...), one "key=text" line per text.
    /// </summary>
    public class LocalizeHelper
    {
        private const string LANGUAGE_FILE = "Languages.ini";
        private const string DEFAULT_LANGUAGE = "en";

        /// <summary>Two-letter code of the language in use.</summary>
        public static string CurrentLanguages { get; private set; } = DEFAULT_LANGUAGE;

        /// <summary>
        /// Takes the user's UI language when the language file holds it, else English.
        /// </summary>
        /// <returns>false when the language file is missing.</returns>
        public bool Initialize()
        {
            try
            {
                string file = BRATEVEXUtility.GetCurrentPathApp(LANGUAGE_FILE);
                if (!File.Exists(file))
                {
                    LogCtrl.WritelogError("LocalizeHelper/Initialize/missing " + file);
                    return false;
                }
                string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                bool hasLanguage = File.ReadAllLines(file).Any(line => string.Equals(line.Trim(), "[" + language + "]", StringComparison.OrdinalIgnoreCase));
                CurrentLanguages = hasLanguage ? language : DEFAULT_LANGUAGE;
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Text of a key in the current language, else in English, else empty.
        /// </summary>
        public static string Content(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            string file = BRATEVEXUtility.GetCurrentPathApp(LANGUAGE_FILE);
            string text = BRATEVEXUtility.ReadFileINI(CurrentLanguages, key, file);
            if (string.IsNullOrEmpty(text) && CurrentLanguages != DEFAULT_LANGUAGE)
            {
                text = BRATEVEXUtility.ReadFileINI(DEFAULT_LANGUAGE, key, file);
            }
            return text;
        }
    }
}
