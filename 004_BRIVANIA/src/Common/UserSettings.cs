/*
 * Holds the user's settings and saved login values as one XML-serializable object in a shared
 * instance, which ReadXMLFile replaces and the static save methods write back. Reading decodes the
 * stored file into a temporary XML copy, deserializes it and deletes the copy. Saving serializes
 * to that temporary path, encodes it over the stored file and deletes the copy. ReadXMLFile has to
 * run before any save, because it alone sets the file paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace BRIVANIA.Common
{
    public class LocalOCR
    {
        [XmlAttribute("TaskID")]
        public string TaskID { get; set; }
        [XmlAttribute("Path")]
        public string Path { get; set; }
    }


    public class CheckItem
    {
        [XmlAttribute("PrinterID")]
        public string PrinterID { get; set; }
        [XmlAttribute("DATE")]
        public string Date { get; set; }
        [XmlAttribute("NEED_AUTO_UPDATE")]
        public string NeedUpdate { get; set; }
        [XmlAttribute("Community")]
        public string CommunityName { get; set; }
    }


    /// <summary>
    /// XmlSerializer matches the root element of the stored XML by this name.
    /// </summary>
    [XmlRoot("Dash.Properties.Settings")]
    public class UserSettings
    {

        #region (instance)
        private static UserSettings m_instance;
        /// <summary>
        /// RememberPassword and SaveStatusLog use m_instance directly, so if neither this property
        /// nor ReadXMLFile has run yet, their update throws and is only logged.
        /// </summary>
        public static UserSettings Instance
        {
            get { return m_instance ?? (m_instance = new UserSettings()); }
        }
        #endregion
        public int Islogged;
        public string LogonUserName = string.Empty;
        public string LogonPassword = string.Empty;
        /// <summary>
        /// Holds "1" or "0", as written by RememberPassword.
        /// </summary>
        public string RememberLogon = string.Empty;
        public string UserName = string.Empty;
        public string Password = string.Empty;

        
        
        public string FollowTheOSDefaultPrinter = string.Empty;
        public string CurrentDefaultPrinterPort = string.Empty, CurrentDefaultPrinterName = string.Empty;
        public string CurrentDefaultScannerPort = string.Empty;
        public string SettingAlertWhenPrinterError = string.Empty;
        public string SettingAutomaticallyCheckForUpdate = string.Empty;
        public string NeedShowAlertInPrinterDialog = string.Empty;
        public string NetworkProxyUser = string.Empty;
        public string NetworkProxyPass = string.Empty;


        /// <summary>
        /// Serialized as a LASTCHECK element that holds one ITEM element per CheckItem.
        /// </summary>
        [XmlArrayItem("ITEM"), XmlArray("LASTCHECK")]
        public List<CheckItem> LastCheck = new List<CheckItem>();

        public LocalOCR LocalOCR = new LocalOCR();

        #region (method)

        /// <summary>
        /// Set only by ReadXMLFile: filePath is the encoded stored file, filePathTemp is the plain
        /// XML copy used while reading and saving, and m_path is their folder.
        /// </summary>
        private static string filePath = "";
        private static string filePathTemp = "";
        private static string m_path = "";

        /// <summary>
        /// Resets the shared instance to defaults first, so a missing file or a null
        /// deserialization result leaves default settings instead of the previous ones. Creates the
        /// folder when it is absent and returns true whenever it completes.
        /// </summary>
        public bool ReadXMLFile(string path, string fileName)
        {
            m_instance = new UserSettings();
            if (!Directory.Exists(path))//kiem tra thu muc co ton tai khong, ko thi tao moi
            {
                Directory.CreateDirectory(path);    
            }
            m_path = path;
            filePath = Path.Combine(path, fileName);
            filePathTemp = filePath + "_temp" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml";
            if (File.Exists(filePath))
            {
                // Polls every half second until the file is no longer locked before decoding it.
                while (Utility.IsFileLocked(new FileInfo(filePath)))
                {
                    Thread.Sleep(500);
                }
                NativeMethods.DecodeXMLFile(filePath, filePathTemp);
                var setting = Utility.ConvertXmlToObject<UserSettings>(filePathTemp);
                if (setting != null)
                {
                    // Replaces the shared instance, so references taken from Instance before this
                    // call keep the old object.
                    m_instance = setting;
                }
                Utility.DeleteFile(filePathTemp);
            }
            return true;
        }

        /// <summary>
        /// Writes the current shared instance, not the object it is called through. Returns false
        /// after logging when the folder, serialization or encoding step throws; in that case the
        /// temporary copy is not deleted.
        /// </summary>
        public static bool SaveXMLFile()
        {
            try
            {
                if (!Directory.Exists(m_path))
                {
                    Directory.CreateDirectory(m_path);
                }
                Utility.ConvertObjectToXml(filePathTemp, m_instance);
                NativeMethods.EncodeXMLFile(filePathTemp, filePath);
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                return false;
            }
            Utility.DeleteFile(filePathTemp);//xoa file temp_datetime di
            return true;
        }
        #endregion

        /// <summary>
        /// Sets the login fields and saves at once; the result of SaveXMLFile is not checked, so a
        /// failed save is known only from its log entry.
        /// </summary>
        public static void RememberPassword(string username, string password, bool check)
        {
            try
            {
                m_instance.LogonUserName = username;
                m_instance.LogonPassword = password;
                m_instance.RememberLogon = check ? "1" : "0";
                SaveXMLFile();
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
            }
        }
        /// <summary>
        /// Like RememberPassword, but records the logged-in status value and the current user's
        /// name and password.
        /// </summary>
        public static void SaveStatusLog(int value, string username, string password)
        {
            try
            {
                m_instance.Islogged = value;
                m_instance.UserName = username;
                m_instance.Password = password;
                SaveXMLFile();
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
            }
        }
    }
}
