using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using RENTAVEX.Entity;
using TELRORIX.Common;

namespace RENTAVEX.Common
{
    /// <summary>
    /// Settings of the default scan, kept in an XML file of the user's data folder (read by Splash).
    /// A missing file leaves the settings empty, and the first scan screen fills in the defaults.
    /// </summary>
    public class DefaultScanSetting
    {
        private static DefaultScanSetting m_instance = new DefaultScanSetting();
        private static string m_FilePath = string.Empty;

        [XmlIgnore]
        public static DefaultScanSetting Instance
        {
            get { return m_instance; }
        }

        public string ScanSettingName = string.Empty;
        public string ColorSetting = string.Empty;
        public string Resolution = string.Empty;
        public string DocumentSize = string.Empty;
        public string KindOfScanner = string.Empty;
        public string FileType = string.Empty;
        public string PDFPassword = string.Empty;
        public string Brightness = string.Empty;
        public string Contrast = string.Empty;
        public string IsSaveEachFile = string.Empty;
        public List<ItemService> ServiceSaveFile = new List<ItemService>();
        public string FileTypeOCR = string.Empty;
        public string OCRLanguage = string.Empty;
        public string BlankPageRemovable = string.Empty;
        public string ImageEnhancement = string.Empty;

        /// <summary>Reads the settings file of the folder; false only when it exists and cannot be read.</summary>
        public bool ReadXMLFile(string folder, string fileName)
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
        public static bool SaveXMLFile()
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
