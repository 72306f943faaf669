/*
 * Reads and writes the program's service settings, which are kept in one service.ini file under
 * the all-users application data folder. SetPathService resolves that folder and a temp folder
 * into static fields and must run first, and Read and Write each call it themselves. Read gives
 * the stored file and a timestamped temp path to BRATEVEXUtility.Decode. It loads seven GENERAL
 * keys from the temp file into the shared ServiceINI singleton and then deletes the temp file.
 * Write works the other way: it fills a temp file from a ServiceINI argument, passes it to
 * BRATEVEXNativeMethods.EncodeXMLFile to produce service.ini, and removes the temp copy.
 */
namespace TELRORIX.Communicate
{
    using System;
    using System.IO;

    using TELRORIX.Common;

    /// <summary>
    /// Xử lý thông tin service.
    /// </summary>
    public class ServiceUtils
    {
        #region Variables

        /// <summary>
        ///  File service.ini
        /// </summary>
        private static string m_service = string.Empty;

        /// <summary>
        /// File temp service
        /// </summary>
        private static string m_serviceTemp = string.Empty;

        /// <summary>
        /// Path root file service
        /// </summary>
        private static string root = string.Empty;

        /// <summary>
        /// Path root file service temp.
        /// </summary>
        private static string m_rootTemp = string.Empty;

        /// <summary>
        /// object service
        /// </summary>
        private static readonly ServiceINI service = ServiceINI.Instance;

        #endregion

        #region Method
        /// <summary>
        /// Set File service.ini
        /// </summary>
        /// <returns></returns>
        public static bool SetPathService()
        {
            try
            {
                // Both folders are worked out again on every call, so the static paths always
                // reflect the latest call; the temp folder is requested with an empty name.
                string folderName = BRATEVEXUtility.GetAppDataFolderName();
                root = BRATEVEXUtility.GetAllUserPath(folderName);
                m_rootTemp = BRATEVEXUtility.GetAllUserTempPath(string.Empty);

                // Missing folders are created before any file path is built from them, so the
                // later Decode and WriteFileINI calls have a folder to write into.
                if (!Directory.Exists(root))
                {
                    BRATEVEXUtility.CreateFolderTemp(root);
                }

                if (!Directory.Exists(m_rootTemp))
                {
                    BRATEVEXUtility.CreateFolderTemp(m_rootTemp);
                }

                m_service = Path.Combine(root, Constant.SERVICE_FILE);
                // The temp name is the current time formatted with FORMAT_DATETIME_TEMP_FILE
                // followed by SERVICE_TEMP_FILE. Each call therefore points m_serviceTemp at a new
                // name, unless two calls format to the same time text.
                m_serviceTemp = Path.Combine(m_rootTemp, DateTime.Now.ToString(Constant.FORMAT_DATETIME_TEMP_FILE) + Constant.SERVICE_TEMP_FILE);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception while resolving or creating the folders is logged and reported as
                // false; fields assigned before the throw keep their new values.
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Đọc thông tin service trong file service.ini
        /// </summary>
        /// <returns>
        /// </returns>
        public static bool Read()
        {
            try
            {
                // Read returns false without touching the singleton when the paths cannot be set
                // or service.ini does not exist yet.
                if (!SetPathService())
                {
                    return false;
                }

                if (!File.Exists(m_service))
                {
                    return false;
                }

                // decode service ini to service temp ini
                bool decodeResult = BRATEVEXUtility.Decode(m_service, m_serviceTemp);
                // A failed Decode stops the method before any field of the singleton is changed.
                if (!decodeResult)
                {
                    LogCtrl.WritelogError("ServiceUtils/SetPathService/Read/Decode error");
                    return false;
                }

                // Each key is read from the temp file's GENERAL section, and a null or empty
                // result is stored as string.Empty. After a successful Read, none of the seven
                // fields is null. The same pattern repeats for every key below.
                string modeServiceWorking = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.MODE_SERVICE_WORKING, m_serviceTemp);

                if ((modeServiceWorking == null) || (modeServiceWorking == string.Empty))
                {
                    service.ModeServiceWorking = string.Empty;
                }
                else
                {
                    service.ModeServiceWorking = modeServiceWorking;
                }

                // Lay lai ngay check lan truoc
                string dateLastCheck = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.DATE_LAST_CHECK, m_serviceTemp);

                if ((dateLastCheck == null) || (dateLastCheck == string.Empty))
                {
                    service.DateLastCheck = string.Empty;
                }
                else
                {
                    service.DateLastCheck = dateLastCheck;
                }

                // Lay lai Login
                string login = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.LOG_IN, m_serviceTemp);

                if ((login == null) || (login == string.Empty))
                {
                    service.Login = string.Empty;
                }
                else
                {
                    service.Login = login;
                }

                // Lay lai Log off
                string logoff = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.LOG_OFF, m_serviceTemp);

                if ((logoff == null) || (logoff == string.Empty))
                {
                    service.Logoff = string.Empty;
                }
                else
                {
                    service.Logoff = logoff;
                }

                // Lay lai Service Status
                string serviceStatus = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.SERVICE_STATUS, m_serviceTemp);

                if ((serviceStatus == null) || (serviceStatus == string.Empty))
                {
                    service.ServiceStatus = string.Empty;
                }
                else
                {
                    service.ServiceStatus = serviceStatus;
                }

                // Lay lai Service Status Download
                string serviceStatusDownload = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.SERVICE_STATUS_DOWNLOAD, m_serviceTemp);

                if ((serviceStatusDownload == null) || (serviceStatusDownload == string.Empty))
                {
                    service.ServiceStatusDownload = string.Empty;
                }
                else
                {
                    service.ServiceStatusDownload = serviceStatusDownload;
                }

                // Lay lai Service Freeze and Time 
                string serviceStartFreezeTime = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.SERVICE_START_FREEZETIME, m_serviceTemp);

                if ((serviceStartFreezeTime == null) || (serviceStartFreezeTime == string.Empty))
                {
                    service.ServiceStartFreezeTime = string.Empty;
                }
                else
                {
                    service.ServiceStartFreezeTime = serviceStartFreezeTime;
                }

                // The temp copy is removed once all seven keys have been copied into the
                // singleton.
                if (File.Exists(m_serviceTemp))
                {
                    BRATEVEXUtility.DeleteFile(m_serviceTemp);
                }

                return true;
            }
            catch (Exception ex)
            {
                // An exception part way through leaves the keys read so far already copied into
                // the singleton, and false is returned.
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Ghi thông tin gần đây vào file service.ini
        /// </summary>
        /// <param name="service">Object ini</param>
        /// <returns>
        /// </returns>
        public static bool Write(ServiceINI service)
        {
            // The parameter named service hides the static singleton field of the same name, so
            // every value written comes from the argument, which may or may not be
            // ServiceINI.Instance.
            try
            {
                // Refreshing the paths also gives this write a new temp file name.
                SetPathService();
                if (!File.Exists(m_service))
                {
                    // When service.ini does not exist yet, an empty temp file is created and
                    // disposed at once so the INI writes below start from a blank file.
                    File.Create(m_serviceTemp).Dispose();
                }
                else
                {
                    // When service.ini exists, Decode's output for it becomes the temp file that
                    // the seven keys are written into; a failed Decode returns false without
                    // logging.
                    bool decodeResult = BRATEVEXUtility.Decode(m_service, m_serviceTemp);
                    if (!decodeResult)
                    {
                        return false;
                    }
                }

                // All seven keys go to the GENERAL section under the same constants Read uses, so
                // each value written here is what Read loads back.
                BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.GENERAL), Constant.MODE_SERVICE_WORKING, service.ModeServiceWorking, m_serviceTemp);
                BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.GENERAL), Constant.DATE_LAST_CHECK, service.DateLastCheck, m_serviceTemp);
                BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.GENERAL), Constant.LOG_IN, service.Login, m_serviceTemp);
                BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.GENERAL), Constant.LOG_OFF, service.Logoff, m_serviceTemp);
                BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.GENERAL), Constant.SERVICE_STATUS, service.ServiceStatus, m_serviceTemp);
                BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.GENERAL), Constant.SERVICE_STATUS_DOWNLOAD, service.ServiceStatusDownload, m_serviceTemp);
                BRATEVEXUtility.WriteFileINI(Convert.ToString(APPSETTINGTYPE.GENERAL), Constant.SERVICE_START_FREEZETIME, service.ServiceStartFreezeTime, m_serviceTemp);
                // Encoding runs after all seven writes so service.ini receives the complete set,
                // and the temp file is deleted only after it has been encoded.
                BRATEVEXNativeMethods.EncodeXMLFile(m_serviceTemp, m_service);
                BRATEVEXUtility.DeleteFileINI(m_serviceTemp, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Thong tin service trong file service.ini
    /// </summary>
    public class ServiceINI
    {
        /// <summary>
        /// Object instance
        /// </summary>
        private static ServiceINI m_instance;

        /// <summary>
        /// Che do hoat dong cua service
        /// </summary>
        public string ModeServiceWorking = string.Empty;

        /// <summary>
        /// Ngay kiem tra lan gan day
        /// </summary>
        public string DateLastCheck = string.Empty;

        /// <summary>
        /// Login
        /// </summary>
        public string Login = string.Empty;

        /// <summary>
        /// Log off
        /// </summary>
        public string Logoff = string.Empty;

        /// <summary>
        /// Service status
        /// </summary>
        public string ServiceStatus = string.Empty;

        /// <summary>
        /// Service status download
        /// </summary>
        public string ServiceStatusDownload = string.Empty;

        /// <summary>
        /// Service Start Freeze Time
        /// </summary>
        public string ServiceStartFreezeTime = string.Empty;

        /// <summary>
        /// Creates the single ServiceINI on first access and returns that same object afterwards.
        /// ServiceUtils holds it in a static field, so Read updates the object that every caller of
        /// Instance sees.
        /// </summary>
        public static ServiceINI Instance
        {
            get
            {
                return m_instance ?? (m_instance = new ServiceINI());
            }
        }
    }
}
