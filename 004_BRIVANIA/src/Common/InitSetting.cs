/*
 * Loads start-up configuration. GetAppConfig parses the INI file beside the assembly and copies
 * the General entries and the support links into the shared AppSettings. InitUserSettings hands
 * the per-user data folder to UserSettings. Both log any exception, such as a missing file, and
 * give false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRIVANIA.Entity;

namespace BRIVANIA.Common
{
    /// <summary>
    /// Reads the plug-in settings: setting.ini beside BRIVANIA.dll ([General] key=value, [LINK_SUPPORT] the support
    /// links in order) into AppSettings, and the user settings file of the per-user data folder.
    /// </summary>
    public class InitSetting
    {
        private readonly AppSettings m_appSettings = AppSettings.CreateInstance();

        public bool GetAppConfig()
        {
            try
            {
                string path = Path.Combine(Path.GetDirectoryName(typeof(InitSetting).Assembly.Location), Constants.APP_SETTINGS_FILE);
                Dictionary<string, Dictionary<string, string>> ini = ReadIni(path);
                Dictionary<string, string> general;
                // Without a General section nothing is copied, and the earlier AppSettings values
                // stay.
                if (!ini.TryGetValue(Constants.APP_SETTINGS_GENERAL, out general))
                {
                    LogCtrl.WritelogError(Constants.STR_ERROR_LOAD_CONFIG + " " + path);
                    return false;
                }

                // A missing key gives an empty string, not a failure.
                m_appSettings.CYMEREL_Link = Value(general, Constants.CYMEREL_LINK_PARAM);
                m_appSettings.CYMEREL_Link_SignUp = Value(general, "CYMEREL_Link_SignUp");
                m_appSettings.CYMEREL_Link_ForgotPass = Value(general, "CYMEREL_Link_ForgotPass");
                m_appSettings.OCRProcess = Value(general, "OCRProcess");
                m_appSettings.ProcessName = Value(general, "ProcessName");
                Dictionary<string, string> links;
                // Only the values of the support section are kept and its keys are dropped; a
                // missing section gives an empty list.
                m_appSettings.LinkSupports = ini.TryGetValue(Constants.LINK_SUPPORT, out links) ? new List<string>(links.Values) : new List<string>();
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public bool InitUserSettings()
        {
            try
            {
                string folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constants.APP_DATA_FOLDER);
                // The read's own result is passed on; only an exception turns it into false.
                return UserSettings.Instance.ReadXMLFile(folderPath, Constants.USER_SETTINGS_FILE);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        private static string Value(Dictionary<string, string> section, string key)
        {
            string value;
            return section.TryGetValue(key, out value) ? value : string.Empty;
        }

        private static Dictionary<string, Dictionary<string, string>> ReadIni(string path)
        {
            // Section and key names match regardless of case, so [general] is found as General.
            var result = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> section = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // A repeated header starts a fresh map that replaces the earlier section of
                    // that name.
                    section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    result[line.Substring(1, line.Length - 2)] = section;
                }
                else if (section != null && line.Contains("=") && !line.StartsWith(";"))
                {
                    // Lines before the first header, lines starting with ';' and lines without '='
                    // are skipped.
                    int index = line.IndexOf('=');
                    // Splits at the first '=' only, so "a = b=c" gives key "a" and value "b=c"; a
                    // repeated key keeps its last value.
                    section[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                }
            }
            return result;
        }
    }
}
