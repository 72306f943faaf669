using System;
using System.IO;
using TELRORIX.Common;

namespace RENTAVEX.Common
{
    /// <summary>
    /// Settings of the default scan (the fields of a favourite), kept in an XML file of the user's data
    /// folder (read by Splash).
    /// A missing file leaves the settings empty, and the first scan screen fills in the defaults.
    /// </summary>
    public class DefaultScanSetting : ScanFavortiteItem
    {
        private static DefaultScanSetting m_instance = new DefaultScanSetting();
        private static string m_FilePath = string.Empty;

        public static DefaultScanSetting Instance
        {
            get { return m_instance; }
        }

        /// <summary>Reads the settings file of the folder; false only when it exists and cannot be read.</summary>
        public new bool ReadXMLFile(string folder, string fileName)
        {
            try
            {
                m_FilePath = Path.Combine(folder ?? string.Empty, fileName);
                if (!File.Exists(m_FilePath))
                {
                    m_instance = new DefaultScanSetting();
                    return true;
                }
                DefaultScanSetting setting = BRATEVEXUtility.ConvertXmlToObject<DefaultScanSetting>(m_FilePath);
                if (setting == null)
                {
                    return false;
                }
                m_instance = setting;
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>Writes the settings to the file that ReadXMLFile read.</summary>
        public static new bool SaveXMLFile()
        {
            if (string.IsNullOrEmpty(m_FilePath))
            {
                return false;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));
            return BRATEVEXUtility.ConvertObjectToXml(m_FilePath, m_instance);
        }
    }
}
