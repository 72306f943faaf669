/*
 * Holds the user settings as one shared instance and stores them in an encoded XML file.
 * ReadXMLFile sets the file paths and loads the file into the shared instance. It must run before
 * any save, because SaveXMLFile and ReadXMLTemp use those paths. Each load decodes the file to a
 * temp copy, deserializes it and deletes the copy; each save serializes to a temp file and encodes
 * it into the settings file. A normal save first reloads the login fields from disk, while the two
 * login methods save their own values directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Threading;

namespace TELRORIX.Common
{
    /// <summary>
    /// Đọc file UserSetting
    /// </summary>
    [XmlRoot("Dash.Properties.Settings")]
    public class UserSettings
    {
        /// <summary>
        /// Login status saved by SaveStatusLog: 1 for success and 0 for failure.
        /// </summary>
        public int Islogged;

        public string LogonUserName = string.Empty;
        public string LogonPassword = string.Empty;
        public string RememberLogon = string.Empty;
        public string UserName = string.Empty;
        public string Password = string.Empty;
        public string FollowTheOSDefaultPrinter = string.Empty;
        public string CurrentDefaultPrinterPort = string.Empty;
        public string CurrentDefaultPrinterName = string.Empty;
        public string CurrentDefaultScannerPort = string.Empty;
        public string SettingAlertWhenPrinterError = string.Empty;
        public string SettingAutomaticallyCheckForUpdate = string.Empty;
        public string NeedShowAlertInPrinterDialog = string.Empty;
        public string NetworkProxyUser = string.Empty;
        public string NetworkProxyPass = string.Empty;
        /// <summary>
        /// Serialized as a LASTCHECK element with one ITEM child per entry.
        /// </summary>
        [XmlArray("LASTCHECK")]
        [XmlArrayItem("ITEM")]
        public List<CheckItem> LastCheck = new List<CheckItem>();

        public LocalOCR LocalOCR = new LocalOCR();

        private static UserSettings m_instance;
        /// <summary>
        /// These paths are shared by every load and save and are set by ReadXMLFile; ReadXMLTemp
        /// also reassigns filePathTemp.
        /// </summary>
        private static string filePath = string.Empty;
        private static string filePathTemp = string.Empty;
        private static string m_path = string.Empty;

        /// <summary>
        /// DăngNhập.Instance
        /// </summary>
        public static UserSettings Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new UserSettings();
                }
                return m_instance;
            }
        }


        /// <summary>
        /// Đọc file UserSetting.XML
        /// </summary>
        /// <param name="path">Đường dẫn</param>
        /// <param name="fileName">Tên file</param>
        /// <returns></returns>
        public bool ReadXMLFile(string path, string fileName)
        {
            // Starts from a fresh default instance, which stays in place if the file is missing or
            // can't be deserialized.
            m_instance = new UserSettings();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            m_path = path;
            filePath = Path.Combine(path, fileName);
            filePathTemp = filePath + "_temp" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml";
            if (File.Exists(filePath))
            {
                // Waits in 500 ms steps for as long as the file stays locked, with no time limit.
                while (BRATEVEXUtility.IsFileLocked(new FileInfo(filePath)))
                {
                    Thread.Sleep(500);
                }

                BRATEVEXNativeMethods.DecodeXMLFile(filePath, filePathTemp);
                var usersettings = BRATEVEXUtility.ConvertXmlToObject<UserSettings>(filePathTemp);
                if (usersettings != null)
                {
                    m_instance = usersettings;
                }
                BRATEVEXUtility.DeleteFile(filePathTemp);
            }
            // Returns true whether or not a file was found or loaded.
            return true;
        }


        /// <summary>
        /// Reads the file on disk into a separate object without changing the shared instance;
        /// returns defaults if the file is missing.
        /// </summary>
        public static UserSettings ReadXMLTemp()
        {
            UserSettings usersettings = new UserSettings();
            // This new temp name is also the one SaveXMLFile writes to after it calls this method.
            filePathTemp = filePath + "_temp" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".xml";
            if (File.Exists(filePath))
            {
                while (BRATEVEXUtility.IsFileLocked(new FileInfo(filePath)))
                {
                    Thread.Sleep(500);
                }

                BRATEVEXNativeMethods.DecodeXMLFile(filePath, filePathTemp);
                var decodedSettings  = BRATEVEXUtility.ConvertXmlToObject<UserSettings>(filePathTemp);
                if (decodedSettings != null)
                {
                    usersettings = decodedSettings;
                }
                BRATEVEXUtility.DeleteFile(filePathTemp);
            }
            return usersettings;
        }
        #region Phan QUan Ly Thong tin
        /// <summary>
        /// Nhớ mật khẩu
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public static void RememberPassword(string username, string password, bool check, string action)
        {
            try
            {
                // Uses m_instance directly, so ReadXMLFile or Instance must have created it first;
                // otherwise the error is swallowed and nothing is saved.
                m_instance.LogonUserName = username;
                m_instance.LogonPassword = password;
                m_instance.RememberLogon = check ? Constant.SETTING_VALUE_1 : Constant.SETTING_VALUE_0;
                SaveXMLFile(true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Lưu thông tin đăng nhập sucess/failed
        /// </summary>
        /// <param name="value">=1/0 đăng nhập sucess/failed</param>
        public static void SaveStatusLog(int value, string username, string password)
        {
            try
            {
                m_instance.Islogged = value;
                m_instance.UserName = username;
                m_instance.Password = password;
                // Saves with LoginInfo set to true, so these in-memory values are written
                // unchanged.
                SaveXMLFile(true);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

        }
        #endregion
        #region Xử lý file XML

        public static bool SaveXMLFile(bool LoginInfo = false)
        {
            try
            {
                if (!LoginInfo)
                {
                    // Login fields on disk replace the in-memory ones. A general save therefore
                    // writes back the login state last saved, not any unsaved change to it.
                    UserSettings userSettings = UserSettings.ReadXMLTemp();
                    //User login
                    m_instance.Islogged = userSettings.Islogged;
                    m_instance.LogonUserName = userSettings.LogonUserName;
                    m_instance.LogonPassword = userSettings.LogonPassword;
                    m_instance.UserName = userSettings.UserName;
                    m_instance.Password = userSettings.Password;
                    m_instance.RememberLogon = userSettings.RememberLogon;
                }
                if (!Directory.Exists(m_path))
                {
                    Directory.CreateDirectory(m_path);
                }
                // Serializes to the temp path, then encodes that file into the settings file; the
                // temp copy is deleted only after both steps succeed.
                BRATEVEXUtility.ConvertObjectToXml(filePathTemp, m_instance);
                BRATEVEXNativeMethods.EncodeXMLFile(filePathTemp, filePath);
            }
            catch (Exception)
            {
                return false;
            }
            BRATEVEXUtility.DeleteFile(filePathTemp);
            return true;
        }
        #endregion
    }


    public class LocalOCR
    {
        /// <summary>
        /// Stored as XML attributes of the LocalOCR element.
        /// </summary>
        [XmlAttribute("TaskID")]
        public string TaskID { get; set; }

        [XmlAttribute("Path")]
        public string Path { get; set; }
    }

    public class CheckItem
    {
        /// <summary>
        /// Each property is an attribute of one ITEM element inside LASTCHECK, and every value is
        /// kept as a string.
        /// </summary>
        [XmlAttribute("PrinterID")]
        public string PrinterID { get; set; }
        [XmlAttribute("DATE")]
        public string Date { get; set; }
        [XmlAttribute("NEED_AUTO_UPDATE")]
        public string NeedUpdate { get; set; }
        [XmlAttribute("Community")]
        public string CommunityName { get; set; }
    }
}
