/*
 * Loads the application's configuration at startup. The encrypted configuration file beside the
 * executable is copied into the all-users temp folder, a native routine decodes it into a second
 * temp file, and that decoded file is read section by section into the shared AppSettings and
 * CommonUpdate objects. GetAppConfig drives the whole sequence and sets the static decoded-file
 * path first; the section readers read from that path, so they only work after its decode
 * succeeds. Supported printers come from a folder next to the executable, and user settings come
 * from an XML file under the local application data folder. GetVersionRENVELIN repeats the
 * copy-and-decode steps on a file under the install location found in the registry, and returns
 * only its version value.
 */
namespace TELRORIX.Common
{
    using TELRORIX.Entity;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Initialize all setting information.
    /// </summary>
    public class InitSetting
    {
        /// <summary>
        /// Gets the app settings.
        /// </summary>
        private readonly AppSettings m_appSettings = AppSettings.CreateInstance();

        /// <summary>
        /// The commonupdate
        /// </summary>
        private readonly CommonUpdate m_commonUpdate = CommonUpdate.Instance;

        /// <summary>
        /// The fullnamefile
        /// </summary>
        private static string m_fullPathFileUser = string.Empty;

        /// <summary>
        /// Gets the local root folder path.
        /// </summary>
        private static readonly string m_rootFolderPrinter = BRATEVEXUtility.GetCurrentPathApp("SupportPrinters");

        /// <summary>
        /// Initializes a new instance of the <see cref="InitSetting"/> class.
        /// </summary>
        public InitSetting()
        {
        }

        /// <summary>
        /// Initializes the app setting.
        /// </summary>
        /// <returns>return value : </returns>
        /// <remarks>
        /// date : 2017/08/25
        /// </remarks>
        /// 
        public bool GetAppConfig()
        {
            string exeAppConfig;
            string tempAppConfig;

            try
            {
                // Prepares the all-users temp folder that receives the copied file and the decoded
                // file below.
                BRATEVEXUtility.CreateFolderTemp(BRATEVEXUtility.GetAllUserTempPath(string.Empty));
                // Starts from an empty printer list. If GetSupport fails all three of its
                // attempts, LstCurrentPrinter is this empty list and not a list from an earlier
                // load.
                m_appSettings.LstCurrentPrinter = new List<CurrentPrinter>();

                exeAppConfig = BRATEVEXUtility.GetCurrentPathApp("RENTAVEX.ini");
                // The encrypted source is decoded from a copy and not in place. The timestamp
                // suffix, down to milliseconds, gives each call its own copy name and output name.
                tempAppConfig = BRATEVEXUtility.GetAllUserTempPath("SettingCopy" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".ini");
                // The decoded path goes into the static field because the section readers called
                // below all read from it.
                m_fullPathFileUser = BRATEVEXUtility.GetAllUserTempPath("SettingTemp" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".ini");

                // decode a xml encrypted file
                BRATEVEXUtility.CopyFile(exeAppConfig, tempAppConfig);

                // Without a source file the method reports failure and none of the readers run.
                if (!string.IsNullOrEmpty(exeAppConfig) && File.Exists(exeAppConfig))
                {
                    // The native decoder signals success with 1. Any other value is logged and
                    // ends loading with false.
                    var result = BRATEVEXNativeMethods.DecodeXMLFile(tempAppConfig, m_fullPathFileUser);

                    if (result != 1)
                    {
                        LogCtrl.WritelogError(LogMessage.MSG_DECODE_ERROR);
                        return false;
                    }

                    // If decoding reports success but no output file exists, every reader is
                    // skipped and the method still returns true with the settings as they were.
                    if (File.Exists(m_fullPathFileUser))
                    {
                        // Each reader fills its own part of the shared settings. All except
                        // GetSupport and InitUserSettings read the decoded file, so they must run
                        // before the deletes below.
                        GetSupport();
                        GetSettingGeneral();
                        GetSettingDefault();
                        GetSettingOther();
                        GetCommonUpdate();
                        GetLinkSupport();

                        // A failed user-settings read ends loading with false at this point.
                        if (!InitUserSettings())
                        {
                            return false;
                        }

                        // Both temporary files are removed only after every reader has finished
                        // with the decoded file.
                        BRATEVEXUtility.DeleteFile(m_fullPathFileUser);
                        BRATEVEXUtility.DeleteFile(tempAppConfig);
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the copy, the decode or one of the readers, GetSettingGeneral
                // and GetSettingDefault included, is logged and reported as false.
                LogCtrl.WritelogError(ex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the version of renvelin.
        /// </summary>
        /// <returns>
        /// return value :
        /// </returns>
        /// <remarks>
        /// date : 2017/03/03
        /// </remarks>
        public static string GetVersionRENVELIN()
        {
            // Every failure path returns this empty string, so callers get an empty version and no
            // exception.
            string latestversion = string.Empty;

            try
            {
                // The encrypted file sits under the install folder found in the registry. If that
                // lookup gives empty, Path.Combine returns only the file name.
                string fullPathFileUser = Path.Combine(InitSetting.GetPathSetting(), Constant.SETTING_DPMT_FILE);
                string tempAppConfig = BRATEVEXUtility.GetAllUserTempPath("SettingCopy" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".ini");
                string fullPathExecuteFile = BRATEVEXUtility.GetAllUserTempPath("SettingTemp" + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".ini");

                // decode a xml encrypted file
                BRATEVEXUtility.CopyFile(fullPathFileUser, tempAppConfig);

                if (!string.IsNullOrEmpty(fullPathFileUser) && File.Exists(fullPathFileUser))
                {
                    // Same decode as in GetAppConfig. Here the decoded path stays local, so the
                    // static field used by the section readers is not changed.
                    var result = BRATEVEXNativeMethods.DecodeXMLFile(tempAppConfig, fullPathExecuteFile);

                    if (result != 1)
                    {
                        LogCtrl.WritelogError("InitSetting/GetVersionRENVELIN/Decode Error");

                        return latestversion;
                    }

                    if (File.Exists(fullPathExecuteFile))
                    {
                        // Reads only the version key of the latest-version section, then deletes
                        // both temporary files.
                        latestversion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LATEST_VERSION, "version", fullPathExecuteFile);
                        BRATEVEXUtility.DeleteFile(fullPathExecuteFile);
                        BRATEVEXUtility.DeleteFile(tempAppConfig);
                    }
                }

                return latestversion;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);

                return latestversion;
            }
        }

        /// <summary>
        /// Gets the path setting.
        /// </summary>
        /// <returns>return value : </returns>
        public static string GetPathSetting()
        {
            /// display string : OS 64; application 32
            /// and run application (x86) folder
            string path = string.Empty;
            // An empty result from the first lookup falls through to the second lookup. A missing
            // key and a read that failed inside ReadValueRegistry both give empty.
            path = ReadValueRegistry(Constant.HKEYLOCALWOW6432, Constant.InstallLocation, RegistryView.Registry64);
            if (!string.IsNullOrEmpty(path))
            {
                /// OS 64 bit : Application 32 bit
                return path;
            }
            else
            {
                /// OS 64 bit : Application 64 bit
                /// OS 32 bit : application 32 bit
                path = ReadValueRegistry(Constant.HKEYLOCAL, Constant.InstallLocation, RegistryView.Registry32);
                // This can still be empty when neither key holds the value, and callers must
                // handle that.
                return path;
            }
        }

        /// <summary>
        /// Reads the value registry.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="key">The key.</param>
        /// <param name="view">The view.</param>
        /// <returns>The value read from the registry</returns>
        /// <remarks>
        /// Date : 2017/09/04
        /// </remarks>
        private static string ReadValueRegistry(string root, string key, RegistryView view)
        {
            string result = string.Empty;
            try
            {
                // OpenBaseKey with an explicit view reads the requested 32-bit or 64-bit registry,
                // whatever the bitness of the running process.
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                {
                    using (RegistryKey subKey = hklm.OpenSubKey(root))
                    {
                        // A missing subkey leaves the result empty without logging. Any exception
                        // during the read is logged and also yields empty.
                        if (subKey != null)
                        {
                            result = subKey.GetValue(key).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return result;
        }

        /// <summary>
        /// load the list of printers supported.
        /// </summary>
        private void GetSupport()
        {
            // Reads the supported printers up to three times. The first attempt that passes the
            // checks is copied into the settings and ends the loop.
            for (int remind = 0; remind < 3; remind++)
            {
                var result = SupportPrinter.ReadAllPrinterSupport(m_rootFolderPrinter);

                // An attempt fails when the reader returns false, when either count is zero, or
                // when the sysOID count and the printer mode name count differ. For example, 12
                // OIDs against 11 names is logged and retried. After three failures SysOidCount is
                // not assigned.
                if (!result || SupportPrinter.Instance.SysOidCount == 0 || PrinterUpdate.Instance.PrinterModeNames.Count == 0 || SupportPrinter.Instance.SysOidCount != PrinterUpdate.Instance.PrinterModeNames.Count)
                {
                    LogCtrl.WritelogError("InitSetting/GetSupport Printer Fail");
                }
                else
                {
                    m_appSettings.LstCurrentPrinter = SupportPrinter.Instance.LstCurrentPrinter;
                    m_appSettings.SysOidCount = SupportPrinter.Instance.SysOidCount;
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the link support.
        /// </summary>
        private void GetLinkSupport()
        {
            try
            {
                // Links are read under keys numbered from zero until the first missing or empty
                // one. A gap ends the list: keys 0, 1 and 3 give two links.
                int remind = 0;
                while (true)
                {
                    // A null result is turned into empty, so the single check below covers both
                    // cases.
                    string link = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LINK_SUPPORT, "LearnMoreLink_" + remind, m_fullPathFileUser) ?? string.Empty;
                    if (string.IsNullOrEmpty(link))
                    {
                        break;
                    }

                    // Links are appended to the existing LinkSupports list, and nothing here
                    // clears it first.
                    m_appSettings.LinkSupports.Add(link);
                    remind++;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Gets the commonupdate.
        /// </summary>
        private void GetCommonUpdate()
        {
            // The module list is built locally and assigned only once the loop ends, so an
            // exception partway through leaves CommonUpdate.Modules unchanged.
            List<ModuleIni> modules = new List<ModuleIni>();

            try
            {
                int remind = 0;
                while (true)
                {
                    ModuleIni module = new ModuleIni();
                    module.ModuleName = "modulename" + remind.ToString();
                    // For index n the name value comes from key modulename n and the version value
                    // from the same key with the _version suffix.
                    module.ModuleNameValue = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONUPDATE, "modulename" + remind.ToString(), m_fullPathFileUser);
                    module.ModuleVersion = "modulename" + remind.ToString();
                    module.ModuleVersionValue = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONUPDATE, "modulename" + remind.ToString() + "_version", m_fullPathFileUser);
                    // The loop stops only when both values are empty. A module with only a name or
                    // only a version is still added, so modulename2 without a version is included.
                    if (string.IsNullOrEmpty(module.ModuleNameValue) && string.IsNullOrEmpty(module.ModuleVersionValue))
                    {
                        break;
                    }

                    modules.Add(module);
                    remind++;
                }

                // Replaces the whole module list on the shared CommonUpdate instance.
                m_commonUpdate.Modules = modules;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Initializes the user settings.
        /// </summary>
        /// <returns>return value : </returns>
        /// <remarks>
        /// date : 2017/06/10
        /// </remarks>
        private bool InitUserSettings()
        {
            try
            {
                string appDataFolderName = BRATEVEXUtility.GetAppDataFolderName();
                // The user settings folder sits under the local application data folder, in a
                // subfolder named by the utility.
                string folderPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    appDataFolderName);

                // Creates the folder when it is missing, so the XML read below has a place to
                // look.
                if (!string.IsNullOrEmpty(folderPath) && !Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                UserSettings userSettings = new UserSettings();
                // The UserSettings object is not kept here. Only whether the read succeeded is
                // passed back.
                if (!userSettings.ReadXMLFile(folderPath, Constant.USER_SETTINGS_FILE))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Unlike the other readers, exceptions here return false without being logged.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the setting default.
        /// </summary>
        private void GetSettingDefault()
        {
            // Each default setting is stored as the text read from the default section, with no
            // parsing or fallback here. An exception propagates to GetAppConfig, which returns
            // false.
            m_appSettings.FollowTheOSDefaultPrinter = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.DEFAULT, Constant.SETTING_FOLLOW_THEOS_DEFAULT_PRINTER, m_fullPathFileUser);
            m_appSettings.SettingAlertWhenPrinterError = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.DEFAULT, Constant.SETTING_ALERT_WHEN_PRINTER_ERROR, m_fullPathFileUser);
            m_appSettings.SettingAutomaticallyCheckForUpdate = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.DEFAULT, Constant.SETTING_AUTOMATICALLY_CHECK_FOR_UPDATE, m_fullPathFileUser);
            m_appSettings.CommunityName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.DEFAULT, Constant.COMMUNITY_NAME, m_fullPathFileUser);
            m_appSettings.NotifyWhenFirmwareUpdateAvailable = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.DEFAULT, Constant.NOTIFY, m_fullPathFileUser);
            // This key is written as literal text, while its neighbours use Constant names, so
            // renaming a constant does not affect it.
            m_appSettings.SettingCheckboxUpdate = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.DEFAULT, "SettingCheckboxUpdate", m_fullPathFileUser);
        }

        /// <summary>
        /// Gets the setting general.
        /// </summary>
        private void GetSettingGeneral()
        {
            // Durations, timeouts, counts and links from the general section are all stored as
            // read. Nothing is parsed or range-checked here, so a missing key leaves whatever
            // GetAppSettingInfo returns for it.
            m_appSettings.AppDataFolder = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "AppDataFolder", m_fullPathFileUser);
            m_appSettings.ModuleID = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ModuleID", m_fullPathFileUser);
            m_appSettings.AppName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "AppName", m_fullPathFileUser);
            m_appSettings.ProcessName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ProcessName", m_fullPathFileUser);
            m_appSettings.ProcessNameICO = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ProcessNameICO", m_fullPathFileUser);
            m_appSettings.ProcessNameFW = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ProcessNameFW", m_fullPathFileUser);
            m_appSettings.UpdateFileInfo = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "UpdateFileInfo", m_fullPathFileUser);
            // The printer limit is stored as text and is not compared with SysOidCount here.
            m_appSettings.MaxNum_SupportPrinter = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "MaxNum_SupportPrinter", m_fullPathFileUser);
            m_appSettings.CYMEREL_Link = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "CYMEREL_Link", m_fullPathFileUser);
            m_appSettings.CYMEREL_Link_SignUp = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "CYMEREL_Link_SignUp", m_fullPathFileUser);
            m_appSettings.CYMEREL_Link_ForgotPass = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "CYMEREL_Link_ForgotPass", m_fullPathFileUser);
            m_appSettings.ToolBoxPath = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ToolBoxPath", m_fullPathFileUser);
            m_appSettings.PrinterStatusUpdateDuration = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.PRINTER_STATUS_UPDATE_DURATION, m_fullPathFileUser);
            m_appSettings.PrinterStatusTimerCheck = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, Constant.PRINTER_STATUS_TIMER_CHECK, m_fullPathFileUser);
            m_appSettings.About_LicenseStatement_Link = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "About_LicenseStatement_Link", m_fullPathFileUser);
            m_appSettings.About_Support_Link = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "About_Support_Link", m_fullPathFileUser);
            m_appSettings.Manual_URL = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Manual_URL", m_fullPathFileUser);
            m_appSettings.Download_URL = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Download_URL", m_fullPathFileUser);
            m_appSettings.Supply_URL = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Supply_URL", m_fullPathFileUser);
            // The file key differs from the property name, so renaming the property does not
            // change which key is read.
            m_appSettings.DashVersionCheckDuration = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "DashVersion_UpdateCheckDuration", m_fullPathFileUser);
            m_appSettings.FirmwareUpdateTimeout = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "FirmwareUpdateTimeout", m_fullPathFileUser);
            m_appSettings.FirmwareUpdateCheckStatusDuration = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "FirmwareUpdate_CheckStatus_Duration", m_fullPathFileUser);
            m_appSettings.SearchTimeOut = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "SearchTimeOut", m_fullPathFileUser);
            // The disk-space threshold stays in text form, and its unit is not fixed by this code.
            m_appSettings.MinDiskFreeSpaceToSaveFile = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "MinDiskFreeSpaceToSaveFile", m_fullPathFileUser);
            m_appSettings.OCRProcess = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "OCRProcess", m_fullPathFileUser);
            m_appSettings.ScanEmailLink = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ScanEmailLink", m_fullPathFileUser);
            m_appSettings.Service_TimeCheckBigUpdate = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Service_TimeCheckBigUpdate", m_fullPathFileUser);
            m_appSettings.Service_TimeCheckAndDownload = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Service_TimeCheckAndDownload", m_fullPathFileUser);
            m_appSettings.Service_StartFreezeTime = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Service_StartFreezeTime", m_fullPathFileUser);
            m_appSettings.Service_TimeReadINI = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Service_TimeReadINI", m_fullPathFileUser);
            m_appSettings.Service_TimeCallInstall = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Service_TimeCallInstall", m_fullPathFileUser);
            m_appSettings.DownloadTimeout = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "DownloadTimeout", m_fullPathFileUser);
            // Like the other service timings in this group, this is read from the general section
            // and not the default section.
            m_appSettings.Service_TimeReadRequest = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Service_TimeReadRequest", m_fullPathFileUser);
            m_appSettings.MaxNum_SupportFavorite = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "MaxNum_SupportFavorite", m_fullPathFileUser);
            m_appSettings.MaxNum_SupportFavoriteCYMEREL = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "MaxNum_SupportFavoriteCYMEREL", m_fullPathFileUser);
        }

        /// <summary>
        /// Gets the setting other.
        /// </summary>
        private void GetSettingOther()
        {
            // This reads the same version key as GetVersionRENVELIN, but from the decoded configuration
            // beside the executable.
            m_appSettings.LatestVersion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LATEST_VERSION, "version", m_fullPathFileUser);
            // The language is always English, whatever the configuration file contains.
            m_appSettings.Languages = "en";
        }
    }
}
