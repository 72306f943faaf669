/*
 * Singleton that reports and changes the UI language used for resources. Setting Culture accepts
 * any culture name and maps both Norwegian written forms to the shared code. The culture is
 * applied only if that language is in the supported list and SbmService also accepts it; otherwise
 * the previous culture stays in place, and errors such as an unknown name are logged.
 */
using EvdaRel.Common.Log;
using EvdaRel.Model.SbmCommon;
using System;
using System.Collections.Generic;

namespace EvdaRel.Multilingual
{
    public class CultureService
    {
        public static CultureService Current
        {
            get { return _current; }
        }

        public string Culture
        {
            // Falls back to the thread's current UI culture until a culture has been applied.
            get { return (Resources.Culture ?? System.Globalization.CultureInfo.CurrentUICulture).ToString(); }
            set {
                try
                {
                    Logger.WriteInfo("CultureService.Culture: Start (lang = {0})", value);
                    var culture = new System.Globalization.CultureInfo(value);
                    var lang = culture.TwoLetterISOLanguageName;
                    // For example, nb-NO gives nb, which becomes no. SbmService receives no, while
                    // Resources.Culture is set to the nb-NO culture itself.
                    if (lang == NORSK_BK_LANG_CODE || lang == NORSK_NN_LANG_CODE)
                    {
                        lang = NORSK_LANG_CODE;
                    }
                    if (_supportedCulture.Contains(lang))
                    {
                        Logger.WriteInfo("CultureService.Culture: This dll support");
                        if (SbmService.Current.SetLanguage(lang))
                        {
                            Logger.WriteInfo("CultureService.Culture: common dll support");
                            Resources.Culture = culture;
                        }
                    }
                }catch (Exception ex)
                {
                    Logger.WriteError(ex, "CultureService.Culture: Exception");
                }
            }
        }

        /// <summary>
        /// Two-letter codes accepted by the setter, compared after the Norwegian mapping.
        /// </summary>
        private List<string> _supportedCulture = new List<string>() { "en", "fr", "it", "de", "es", "da", "no", "nl", "sv" };
        private static readonly string NORSK_LANG_CODE = "no";
        private static readonly string NORSK_BK_LANG_CODE = "nb";
        private static readonly string NORSK_NN_LANG_CODE = "nn";
        private static CultureService _current = new CultureService();
    }
}
