/*
 * Persists the update settings held in the UpdateInfo singleton to one stored INI-style file,
 * always going through a working copy named with a timestamp. SetPathUpdateFileInfo fills both
 * paths and must run before anything else here. A full read decodes the stored file into the copy,
 * runs the GENERAL, COMMONSOFTWARE, FLAGDPM, FLAGSERVICE and INSTALL readers against it, then
 * deletes it. Each writer decodes or creates the copy, overwrites only its own keys, encodes the
 * copy back over the stored file and deletes it. Errors are logged and reported as false.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TELRORIX.Entity;

namespace TELRORIX.Common
{
    public static class UpdateInfoINI
    {
        /// <summary>
        /// Path of the stored file. It stays empty until SetPathUpdateFileInfo succeeds. With an
        /// empty value, CreateFileInfoFirst writes nothing and ReadUpdateInfo skips its first-run
        /// branch.
        /// </summary>
        public static string m_UpdateFileInfo = string.Empty;
        /// <summary>
        /// Path of the working copy that every Read* section method reads from. It gets a new
        /// timestamp each time SetPathUpdateFileInfo runs.
        /// </summary>
        private static string m_TempUpdateFileInfo = string.Empty;
        /// <summary>
        /// Captured once, when the class is first used. Because UpdateInfo.Instance caches its
        /// object, this is the same instance the writers fetch through Instance, until
        /// ReadCommonUpdate swaps out its Common member.
        /// </summary>
        private static readonly UpdateInfo updateInfo = UpdateInfo.Instance;

        /// <summary>
        /// Set path of update ini file
        /// </summary>
        /// <returns></returns>
        public static bool SetPathUpdateFileInfo()
        {
            try
            {
                string appDataFolder = BRATEVEXUtility.GetAppDataFolderName();
                // A sixteen-digit stamp down to hundredths of a second, prefixed to the
                // working-copy name. Copies made by calls in different hundredths therefore get
                // different names.
                string time = DateTime.Now.ToString("yyyyMMddHHmmssff");

                // Both files sit in the same all-users data folder, so the working copy is always
                // created beside the stored file.
                m_UpdateFileInfo = Path.Combine(BRATEVEXUtility.GetAllUserPath(appDataFolder), "UpdateFileInfo.ini");
                m_TempUpdateFileInfo = Path.Combine(BRATEVEXUtility.GetAllUserPath(appDataFolder), time + "UpdateFileInfoTmp.ini");
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Delete temp update file
        /// </summary>
        /// <returns></returns>
        public static bool DeleteFileTmp()
        {
            // A missing file and a failed delete are both ignored, and the method returns true
            // either way. Callers cannot tell from the result whether the copy is gone.
            if (File.Exists(m_TempUpdateFileInfo))
            {
                try
                {
                    File.Delete(m_TempUpdateFileInfo);
                }
                catch { }
            }
            return true;
        }

        /// <summary>
        /// Create new File update info
        /// </summary>
        /// <returns></returns>
        public static bool CreateFileInfoFirst()
        {
            try
            {
                string s_AppDataFolder = BRATEVEXUtility.GetAppDataFolderName();
                // Makes sure the data folder exists before WriteFirstRENVELINUpdate tries to create a
                // file in it.
                BRATEVEXUtility.CreateFolderTemp(BRATEVEXUtility.GetAllUserPath(s_AppDataFolder));

                // Combining a single path returns it unchanged, so fileINI equals
                // m_UpdateFileInfo. If the paths were never set it is empty, no defaults are
                // written, and the method still returns true.
                string fileINI = Path.Combine(new string[] { m_UpdateFileInfo });
                if (!string.IsNullOrEmpty(fileINI) && !File.Exists(fileINI))
                {
                    // Defaults are written only when the stored file is missing; an existing file
                    // is never replaced here.
                    if (!WriteFirstRENVELINUpdate()) return false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        #region Update Info

        /// <summary>
        ///  Write first info
        /// </summary>
        /// <returns></returns>
        public static bool WriteFirstRENVELINUpdate()
        {
            try
            {
                // This resets the shared singleton itself, so the in-memory values are replaced by
                // these defaults before they are written. ModeServiceWorking is not reset and is
                // saved with whatever value it already holds.
                UpdateInfo update = UpdateInfo.Instance;
                update.Login = "1";
                update.Logoff = "0";
                update.ModeRENVELINWrite = string.Empty;
                update.DateLastCheck = string.Empty;
                update.RealeaseNotes = string.Empty;
                update.ListLastestVersion = string.Empty;
                update.ListExcludeVersion = string.Empty;

                update.Common.Name = string.Empty;
                update.Common.CurrentVersion = string.Empty;
                update.Common.LastedVersion = string.Empty;
                update.Common.Http = string.Empty;
                update.Common.File = string.Empty;
                // Checked and IsUpdating set here never reach the file as given, because
                // WritePropertiesUpdateINI always writes Checked as "1" and IsUpdating as "0".
                update.Common.Checked = string.Empty;
                update.Common.Verify = string.Empty;
                update.Common.Content = string.Empty;
                update.Common.IsUpdating = false;

                update.FlagDpm.Command = string.Empty;

                update.FlagService.ServiceStatus = string.Empty;
                update.FlagService.ServiceStatusDownLoad = string.Empty;

                update.Install.Path = string.Empty;
                update.Install.Version = string.Empty;

                // Writes all five sections in one pass. When the stored file does not exist yet,
                // this creates it from an empty working copy.
                WritePropertiesUpdateINI(update);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Read PropertieInfoUpdate
        /// </summary>
        /// <returns></returns>
        public static bool ReadUpdateInfo()
        {
            try
            {
                // On a first run with no stored file, defaults are written and false is returned.
                // The caller sees a failed read even though the file now exists and the singleton
                // already holds the defaults.
                if (!string.IsNullOrEmpty(m_UpdateFileInfo) && !File.Exists(m_UpdateFileInfo))
                {
                    WriteFirstRENVELINUpdate();
                    return false;
                }

                // Decode produces the working copy that every section reader below reads from. If
                // it reports false, nothing is loaded and the singleton is untouched.
                bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                if (!flag) return false;

                // All five readers must run before the copy is deleted below. Each one logs its
                // own error and returns false, but those results are not checked, so this method
                // can return true after a partial load.
                ReadGeneral();
                ReadCommonUpdate();
                ReadFlagDpm();
                ReadFlagService();
                ReadInstall();

                // Once the copy is removed, a later standalone call to a section reader has no
                // copy to read until another Decode creates one.
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        #endregion

        #region Module

        /// <summary>
        /// Read Module update info
        /// </summary>
        /// <returns></returns>
        public static bool ReadCommonUpdate()
        {
            try
            {
                // A new object is filled and swapped in at the end. Content, which is not read,
                // takes the default of a fresh CommonSoftware, and any code holding the previous
                // Common reference keeps the old values.
                CommonSoftware common = new CommonSoftware();
                common.Name = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "Name", m_TempUpdateFileInfo);
                common.CurrentVersion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "CurrentVersion", m_TempUpdateFileInfo);
                common.LastedVersion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "LastedVersion", m_TempUpdateFileInfo);
                common.Http = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "Http", m_TempUpdateFileInfo);
                common.File = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "File", m_TempUpdateFileInfo);
                common.Checked = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "Checked", m_TempUpdateFileInfo);
                common.Verify = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "Verify", m_TempUpdateFileInfo);
                // Only the exact text "1" sets IsUpdating; any other text, including an empty
                // value, leaves it false.
                if (BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.COMMONSOFTWARE, "IsUpdating", m_TempUpdateFileInfo).Equals("1")) { common.IsUpdating = true; }
                else { common.IsUpdating = false; }
                updateInfo.Common = common;
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Write new value Module Update info
        /// </summary>
        /// <returns></returns>
        public static bool WriteModuleUpdate()
        {
            try
            {
                // Every writer starts with the same step: an empty copy when no stored file
                // exists, otherwise a decoded copy of the current file. Keys the method does not
                // write are carried over unchanged.
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) return false;
                }
                // Values come from the shared singleton. The overload below performs the same
                // writes from an object supplied by the caller.
                CommonSoftware Common = UpdateInfo.Instance.Common;
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Name", Common.Name ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "CurrentVersion", Common.CurrentVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "LastedVersion", Common.LastedVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Http", Common.Http ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "File", Common.File ?? string.Empty, m_TempUpdateFileInfo);
                // Checked, Content and IsUpdating are always written as "1", "Update Now" and "0",
                // whatever the object holds. A later ReadCommonUpdate therefore sees IsUpdating as
                // false.
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Checked", "1", m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Verify", Common.Verify ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Content", "Update Now", m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "IsUpdating", "0", m_TempUpdateFileInfo);
                // Encoding the copy over the stored file is the point where changes take effect.
                // If an exception occurs before this, the stored file is left as it was.
                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                // The copy is removed after the stored file has been replaced; the next writer
                // decodes a fresh copy of its own.
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Write new value Module Update info
        /// </summary>
        /// <returns></returns>
        public static bool WriteModuleUpdate(CommonSoftware common)
        {
            try
            {
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) return false;
                }

                // The supplied object is written without touching UpdateInfo.Instance, so the
                // in-memory Common changes only on the next ReadCommonUpdate. A null argument
                // throws at the first field access, is logged, and gives false.
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Name", common.Name ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "CurrentVersion", common.CurrentVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "LastedVersion", common.LastedVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Http", common.Http ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "File", common.File ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Checked", "1", m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Verify", common.Verify ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Content", "Update Now", m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "IsUpdating", "0", m_TempUpdateFileInfo);
                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #endregion

        #region General

        /// <summary>
        /// Read General Updateinfo
        /// </summary>
        /// <returns></returns>
        public static bool ReadGeneral()
        {
            try
            {
                // A null from the reader becomes empty, so every GENERAL field is non-null
                // afterwards. The UserName, LoginStatus and UpdateServiceLastCheck keys, which
                // other writers store in this section, are not loaded here.
                updateInfo.ModeServiceWorking = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ModeServiceWorking", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.ModeRENVELINWrite = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ModeRENVELINWrite", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.DateLastCheck = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "DateLastCheck", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.Login = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Login", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.Logoff = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "Logoff", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.RealeaseNotes = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "RealeaseNotes", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.ListLastestVersion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ListLastestVersion", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.ListExcludeVersion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "ListExcludeVersion", m_TempUpdateFileInfo) ?? String.Empty;
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;

            }
        }

        /// <summary>
        /// Stores the singleton's ModeServiceWorking under the GENERAL key UpdateServiceLastCheck
        /// and leaves the rest of the decoded file as it was. ReadGeneral does not read this key,
        /// so ReadUpdateInfo never brings the value back into the singleton.
        /// </summary>
        public static bool WriteServiceLastCheck()
        {
            try
            {
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) return false;
                }
                UpdateInfo update = UpdateInfo.Instance;
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "UpdateServiceLastCheck", update.ModeServiceWorking ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Write new value general update info
        /// </summary>
        /// <returns></returns>
        public static bool WriteGeneral()
        {
            try
            {
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) return false;
                }
                UpdateInfo update = UpdateInfo.Instance;
                // These are the same eight GENERAL keys that ReadGeneral loads, so a WriteGeneral
                // followed by a full read returns the same values. Null fields are stored as empty
                // text.
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "ModeServiceWorking", update.ModeServiceWorking ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "ModeRENVELINWrite", update.ModeRENVELINWrite ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "DateLastCheck", update.DateLastCheck ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "Login", update.Login ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "Logoff", update.Logoff ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "RealeaseNotes", update.RealeaseNotes ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "ListLastestVersion", update.ListLastestVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "ListExcludeVersion", update.ListExcludeVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Write new value PropertiesUpdateInfo
        /// </summary>
        /// <param name="update"></param>
        /// <returns></returns>
        public static bool WritePropertiesUpdateINI(UpdateInfo update)
        {
            try
            {
                // Rewrites every key that ReadUpdateInfo loads, taking the values from the given
                // object instead of the singleton. It also writes Content, which ReadCommonUpdate
                // does not load.
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) return false;
                }
                //General
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "ModeServiceWorking", update.ModeServiceWorking ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "ModeRENVELINWrite", update.ModeRENVELINWrite ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "DateLastCheck", update.DateLastCheck ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "Login", update.Login ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "Logoff", update.Logoff ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "RealeaseNotes", update.RealeaseNotes ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "ListLastestVersion", update.ListLastestVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "ListExcludeVersion", update.ListExcludeVersion ?? string.Empty, m_TempUpdateFileInfo);
                //Common
                CommonSoftware Common = update.Common;
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Name", Common.Name ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "CurrentVersion", Common.CurrentVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "LastedVersion", Common.LastedVersion ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Http", Common.Http ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "File", Common.File ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Checked", "1", m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Verify", Common.Verify ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "Content", "Update Now", m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.COMMONSOFTWARE.ToString(), "IsUpdating", "0", m_TempUpdateFileInfo);
                // FlagDpm
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FLAGDPM.ToString(), "Command", update.FlagDpm.Command ?? string.Empty, m_TempUpdateFileInfo);

                // FlagService
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FLAGSERVICE.ToString(), "ServiceStatus", update.FlagService.ServiceStatus ?? string.Empty, m_TempUpdateFileInfo);
                // The download status written to the file is FlagService.ServiceStatusDownLoad,
                // not UpdateInfo.ServiceStatusDownload.
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FLAGSERVICE.ToString(), "ServiceStatusDownLoad", update.FlagService.ServiceStatusDownLoad ?? string.Empty, m_TempUpdateFileInfo);

                // Install
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.INSTALL.ToString(), "Path", update.Install.Path ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.INSTALL.ToString(), "Version", update.Install.Version ?? string.Empty, m_TempUpdateFileInfo);

                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }

        }
        /// <summary>
        /// Write UserName and LoginStatus
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static bool WriteUserLogin(UserLogin user)
        {

            try
            {
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) return false;
                }

                // UserName and LoginStatus go into the GENERAL section next to the update fields.
                // ReadGeneral does not load them back.
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "UserName", user.UserName ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "LoginStatus", user.LoginStatus ?? string.Empty, m_TempUpdateFileInfo);

                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            // Reached only after an exception, because the success path returns inside the try
            // block.
            return false;
        }

        #endregion

        #region FlagDpm

        /// <summary>
        /// Read FlagDpm of Update Info
        /// </summary>
        /// <returns></returns>
        public static bool ReadFlagDpm()
        {
            try
            {
                // Like the other section readers, this reads m_TempUpdateFileInfo, so it only sees
                // data while a decoded copy exists, as during ReadUpdateInfo.
                updateInfo.FlagDpm.Command = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FLAGDPM, "Command", m_TempUpdateFileInfo) ?? string.Empty;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Write new falg DPM
        /// </summary>
        /// <returns></returns>
        public static bool WriteFlagDpm()
        {
            try
            {
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) return false;
                }
                UpdateInfo update = UpdateInfo.Instance;
                // Only the FLAGDPM Command key changes; every other section comes through from the
                // decoded copy.
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FLAGDPM.ToString(), "Command", update.FlagDpm.Command ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
            }
            catch (Exception ex) { LogCtrl.WritelogError(ex); return false; }
            return true;
        }

        #endregion

        #region FlagWindowService


        /// <summary>
        /// Read FlagWindowService
        /// </summary>
        /// <returns></returns>
        public static bool ReadFlagService()
        {
            try
            {
                updateInfo.FlagService.ServiceStatus = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FLAGSERVICE, "ServiceStatus", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.FlagService.ServiceStatusDownLoad = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FLAGSERVICE, "ServiceStatusDownLoad", m_TempUpdateFileInfo) ?? String.Empty;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Write new flag of window service
        /// </summary>
        /// <returns></returns>
        public static bool WriteFlagService()
        {
            try
            {
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) { return false; }
                }
                UpdateInfo update = UpdateInfo.Instance;
                // Both FLAGSERVICE values are written together from the singleton's FlagService.
                // The separate UpdateInfo.ServiceStatusDownload field plays no part here.
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FLAGSERVICE.ToString(), "ServiceStatus", update.FlagService.ServiceStatus ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FLAGSERVICE.ToString(), "ServiceStatusDownLoad", update.FlagService.ServiceStatusDownLoad ?? string.Empty, m_TempUpdateFileInfo);
                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        #endregion

        #region Install

        /// <summary>
        /// Read Install info
        /// </summary> 
        /// <returns></returns>
        public static bool ReadInstall()
        {
            try
            {
                // Null values become empty, so Install.Path and Install.Version are non-null after
                // a successful read.
                updateInfo.Install.Path = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.INSTALL, "Path", m_TempUpdateFileInfo) ?? String.Empty;
                updateInfo.Install.Version = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.INSTALL, "Version", m_TempUpdateFileInfo) ?? String.Empty;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex); return false;
            }
            return true;
        }

        /// <summary>
        /// Write new install info
        /// </summary>
        /// <returns></returns>
        public static bool WriteInstall()
        {
            try
            {
                if (!File.Exists(m_UpdateFileInfo)) BRATEVEXUtility.CreateNewFile(m_TempUpdateFileInfo);
                else
                {
                    bool flag = BRATEVEXUtility.Decode(m_UpdateFileInfo, m_TempUpdateFileInfo);
                    if (!flag) { return false; }
                }

                UpdateInfo update = UpdateInfo.Instance;

                // The values are logged before they are written. A null Path shows as nothing in
                // the log line, and the coalesce below stores it as empty text.
                LogCtrl.WritelogInfo("UpdateInfoINI/WriteInstall/ Path = " + update.Install.Path);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.INSTALL.ToString(), "Path", update.Install.Path ?? string.Empty, m_TempUpdateFileInfo);

                LogCtrl.WritelogInfo("UpdateInfoINI/WriteInstall/ Version = " + update.Install.Version);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.INSTALL.ToString(), "Version", update.Install.Version ?? string.Empty, m_TempUpdateFileInfo);

                BRATEVEXNativeMethods.EncodeXMLFile(m_TempUpdateFileInfo, m_UpdateFileInfo);
                BRATEVEXUtility.DeleteFileINI(m_TempUpdateFileInfo, false);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        #endregion

    }

    /// <summary>
    /// Process-wide holder of the update settings. UpdateInfoINI reads into, and mostly writes
    /// from, the single object returned by Instance.
    /// </summary>
    public class UpdateInfo
    {
        private static UpdateInfo m_instance;
        /// <summary>
        /// Created on first access and then cached, so every later call returns the same object;
        /// nothing here replaces it.
        /// </summary>
        public static UpdateInfo Instance { get { return m_instance ?? (m_instance = new UpdateInfo()); } }

        // Update Info
        public string ModeServiceWorking = String.Empty;
        /// <summary>
        /// Neither read nor written by UpdateInfoINI; the stored download status lives in
        /// FlagService.ServiceStatusDownLoad.
        /// </summary>
        public string ServiceStatusDownload = String.Empty;
        public string ModeRENVELINWrite = String.Empty;
        public string ListLastestVersion = String.Empty;
        public string ListExcludeVersion = String.Empty;
        public string DateLastCheck = String.Empty;
        public string Login = String.Empty;
        public string Logoff = String.Empty;
        public string RealeaseNotes = String.Empty;
        /// <summary>
        /// LastCheck and UpdateFW start as empty lists, and UpdateInfoINI never loads or saves
        /// them.
        /// </summary>
        public List<LastCheckINI> LastCheck = new List<LastCheckINI>();
        public List<UpdateFwINI> UpdateFW = new List<UpdateFwINI>();

        // Common Update
        public CommonSoftware Common = new CommonSoftware();

        // FlagDPM
        public FlagDpm FlagDpm = new FlagDpm();

        // FlagService
        public FlagService FlagService = new FlagService();

        // Install
        public Install Install = new Install();
    }
}
