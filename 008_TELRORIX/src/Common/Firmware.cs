/*
 * Loads and saves firmware state kept in one encoded INI file in the all-users data folder. The
 * file has three sections: GENERAL holds the update service's last check, LASTCHECKINI holds
 * per-printer check results, and FIRMWAREUPDATE holds per-module update entries. In memory, this
 * state lives in the shared singletons General.Instance, LastCheckINI.Instance and
 * UpdateFwINI.Instance. Each read and write decodes the whole file into one temporary INI and
 * works on its own section. Writes encode the temporary file back, so sections they do not touch
 * are carried over. Only ReadFirmware calls SetPathFirmWare, so the other methods need it to have
 * run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TELRORIX.Entity;

namespace TELRORIX.Common
{
    public class Firmware
    {
        /// <summary>
        /// Empty until SetPathFirmWare runs; File.Exists on an empty path returns false, so the
        /// reads then return false.
        /// </summary>
        public static string m_FirmWare = string.Empty;
        private static string m_FirmwareTmp = string.Empty;
        /// <summary>
        /// Both fields hold the singletons themselves, so other code sees changes made through them
        /// via Instance. WriteModuleFirmware reaches the same update list through
        /// UpdateFwINI.Instance.
        /// </summary>
        private static readonly LastCheckINI LastCheck = LastCheckINI.Instance;
        private static readonly UpdateFwINI UpdateFW = UpdateFwINI.Instance;

        public static bool SetPathFirmWare()
        {
            try
            {
                string folderCurrent = BRATEVEXUtility.GetAppDataFolderName();
                // Because the timestamp goes down to hundredths of a second, each call picks a new
                // temporary name, and every later read and write reuses it until the next call.
                string date = DateTime.Now.ToString("yyyyMMddHHmmssff");

                m_FirmWare = Path.Combine(BRATEVEXUtility.GetAllUserPath(folderCurrent), "Firmware.ini");
                m_FirmwareTmp = Path.Combine(BRATEVEXUtility.GetAllUserPath(folderCurrent), date + "FirmwareTmp.ini");

                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs the three section reads one after another on the shared temporary path. Their
        /// results are ignored and each catches its own exceptions, so a missing file still returns
        /// true and leaves the in-memory state unchanged.
        /// </summary>
        public static bool ReadFirmware()
        {
            try
            {
                SetPathFirmWare();
                ReadGeneral();
                ReadLastCheck();
                ReadModuleFirmware();
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public static bool WriteModuleFirmware()
        {
            try
            {
                if (!File.Exists(m_FirmWare))
                {
                    BRATEVEXUtility.CreateNewFile(m_FirmwareTmp);
                }
                else
                {
                    bool status = BRATEVEXUtility.Decode(m_FirmWare, m_FirmwareTmp);
                    if (!status)
                        return false;
                }

                List<TELRORIX.Entity.UpdateFwINI> arrUpdateFWINI = TELRORIX.Entity.UpdateFwINI.Instance.UpdateFW;
                int noUpdateFW = arrUpdateFWINI.Count;
                // An empty list writes a SysFID_Count of 0 and stops. Entries from an earlier,
                // larger write stay in the file but are no longer read, because ReadModuleFirmware
                // returns false on a zero count.
                if (noUpdateFW == 0)
                {
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FIRMWAREUPDATE.ToString(), "SysFID_Count", noUpdateFW.ToString(), m_FirmwareTmp);
                    BRATEVEXNativeMethods.EncodeXMLFile(m_FirmwareTmp, m_FirmWare);
                    BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                    return true;
                }

                // Entries are written only when the decoded file already gives a non-null
                // SysFID_Count, as it does after an earlier write of this section. Otherwise the
                // file is re-encoded without these entries and the method still returns true.
                if (noUpdateFW > 0 && BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FIRMWAREUPDATE, "SysFID_Count", m_FirmwareTmp) != null)
                {
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FIRMWAREUPDATE.ToString(), "SysFID_Count", noUpdateFW.ToString(), m_FirmwareTmp);
                    for (int i = 0; i < noUpdateFW; i++)
                    {
                        // Entry i is saved under SysFID_i_ followed by DriverName, PortName,
                        // IsUpdating, LastTimeUpdate and CurrentUser; for example,
                        // SysFID_0_PortName holds the first entry's port.
                        BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FIRMWAREUPDATE.ToString(), "SysFID_" + i.ToString() + "_DriverName", arrUpdateFWINI[i].DriverName ?? string.Empty, m_FirmwareTmp);
                        BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FIRMWAREUPDATE.ToString(), "SysFID_" + i.ToString() + "_PortName", arrUpdateFWINI[i].PortName ?? string.Empty, m_FirmwareTmp);
                        string sIsUpdating = string.Empty;
                        // Saved as 1 or 0; the reader treats only the exact string 1 as true.
                        sIsUpdating = arrUpdateFWINI[i].IsUpdating ? "1" : "0";
                        BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FIRMWAREUPDATE.ToString(), "SysFID_" + i.ToString() + "_IsUpdating", sIsUpdating, m_FirmwareTmp);
                        BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FIRMWAREUPDATE.ToString(), "SysFID_" + i.ToString() + "_LastTimeUpdate", arrUpdateFWINI[i].LastTimeUpdate, m_FirmwareTmp);
                        BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.FIRMWAREUPDATE.ToString(), "SysFID_" + i.ToString() + "_CurrentUser", arrUpdateFWINI[i].CurrentUser, m_FirmwareTmp);
                    }
                }

                BRATEVEXNativeMethods.EncodeXMLFile(m_FirmwareTmp, m_FirmWare);
                BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Replaces the shared update list as a whole, as ReadLastCheck replaces its own. A
        /// missing, empty or zero count returns false and leaves the list as it was. A non-numeric
        /// count throws, and the catch returns false.
        /// </summary>
        public static bool ReadModuleFirmware()
        {
            try
            {
                if (!File.Exists(m_FirmWare))
                {
                    return false;
                }

                bool status = BRATEVEXUtility.Decode(m_FirmWare, m_FirmwareTmp);
                if (!status)
                    return false;

                List<TELRORIX.Entity.UpdateFwINI> arrUpdateFWINI = new List<TELRORIX.Entity.UpdateFwINI>();
                string sNoUpdateFW = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FIRMWAREUPDATE, "SysFID_Count", m_FirmwareTmp);
                int noUpdateFW = 0;
                if (!string.IsNullOrEmpty(sNoUpdateFW))
                {
                    noUpdateFW = Convert.ToInt32(sNoUpdateFW);
                }

                if (noUpdateFW <= 0)
                {
                    BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                    return false;
                }

                for (int i = 0; i < noUpdateFW; i++)
                {
                    TELRORIX.Entity.UpdateFwINI updateFWINI = new TELRORIX.Entity.UpdateFwINI();
                    updateFWINI.DriverName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FIRMWAREUPDATE, "SysFID_" + i.ToString() + "_DriverName", m_FirmwareTmp);
                    updateFWINI.PortName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FIRMWAREUPDATE, "SysFID_" + i.ToString() + "_PortName", m_FirmwareTmp);
                    // A missing IsUpdating key becomes an empty string, which reads as false.
                    string sIsUpdating = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FIRMWAREUPDATE, "SysFID_" + i.ToString() + "_IsUpdating", m_FirmwareTmp) ?? string.Empty;
                    updateFWINI.IsUpdating = sIsUpdating.Equals("1");
                    updateFWINI.LastTimeUpdate = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FIRMWAREUPDATE, "SysFID_" + i.ToString() + "_LastTimeUpdate", m_FirmwareTmp);
                    updateFWINI.CurrentUser = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.FIRMWAREUPDATE, "SysFID_" + i.ToString() + "_CurrentUser", m_FirmwareTmp);

                    arrUpdateFWINI.Add(updateFWINI);
                }
                // Assigned only after every entry has been read, so an exception in the loop
                // leaves the previous list in place.
                UpdateFW.UpdateFW = arrUpdateFWINI;
                BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds LastCheckINI.Instance.LastCheck from six keys per entry under SysLID_i_. A
        /// missing or zero count returns false. A non-numeric count makes Convert.ToInt32 throw
        /// into the catch. In both cases the list is left untouched.
        /// </summary>
        public static bool ReadLastCheck()
        {
            try
            {
                if (!File.Exists(m_FirmWare))
                {
                    return false;
                }

                bool status = BRATEVEXUtility.Decode(m_FirmWare, m_FirmwareTmp);
                if (!status)
                    return false;

                string sNoLastCheck = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LASTCHECKINI, "SysLID_Count", m_FirmwareTmp);
                int noLastCheck = 0;
                if (!string.IsNullOrEmpty(sNoLastCheck))
                {
                    noLastCheck = Convert.ToInt32(sNoLastCheck);
                }

                if (noLastCheck <= 0)
                {
                    BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                    return false;
                }

                // The list is cleared only after a positive count is read, so the early returns
                // above keep the previous entries. An exception inside the loop leaves the list
                // partly rebuilt.
                LastCheck.LastCheck.Clear();
                for (int i = 0; i < noLastCheck; i++)
                {
                    TELRORIX.Entity.LastCheckINI lastCheckINI = new TELRORIX.Entity.LastCheckINI();
                    lastCheckINI.PrinterID = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LASTCHECKINI, "SysLID_" + i.ToString() + "_PrinterID", m_FirmwareTmp);
                    lastCheckINI.Date = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LASTCHECKINI, "SysLID_" + i.ToString() + "_DATE", m_FirmwareTmp);
                    lastCheckINI.NeedUpdate = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LASTCHECKINI, "SysLID_" + i.ToString() + "_NEED_AUTO_UPDATE", m_FirmwareTmp);
                    lastCheckINI.CommunityName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LASTCHECKINI, "SysLID_" + i.ToString() + "_Community", m_FirmwareTmp);
                    lastCheckINI.LatestServerFWversionName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LASTCHECKINI, "SysLID_" + i.ToString() + "_LatestServerFWversionName", m_FirmwareTmp);
                    lastCheckINI.LatestServerFWversion = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.LASTCHECKINI, "SysLID_" + i.ToString() + "_LatestServerFWversion", m_FirmwareTmp);

                    // The shared list was cleared before the loop, so a second call does not
                    // add the file's entries again.
                    LastCheck.LastCheck.Add(lastCheckINI);
                }

                BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Writes LastCheckINI.Instance.LastCheck back as SysLID_Count plus six keys per entry. A
        /// null community is saved as public, and other null strings as empty. An empty list writes
        /// a count of 0, which ReadLastCheck treats as having no data.
        /// </summary>
        public static bool WriteLastCheckIni()
        {
            try
            {
                if (!File.Exists(m_FirmWare))
                {
                    BRATEVEXUtility.CreateNewFile(m_FirmwareTmp);
                }
                else
                {
                    bool status = BRATEVEXUtility.Decode(m_FirmWare, m_FirmwareTmp);
                    if (!status)
                        return false;
                }

                List<TELRORIX.Entity.LastCheckINI> arrLastCheck = LastCheck.LastCheck;
                int noLastCheck = arrLastCheck.Count;
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.LASTCHECKINI.ToString(), "SysLID_Count", noLastCheck.ToString(), m_FirmwareTmp);
                for (int i = 0; i < noLastCheck; i++)
                {
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.LASTCHECKINI.ToString(), "SysLID_" + i.ToString() + "_PrinterID", arrLastCheck[i].PrinterID ?? string.Empty, m_FirmwareTmp);
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.LASTCHECKINI.ToString(), "SysLID_" + i.ToString() + "_DATE", arrLastCheck[i].Date ?? string.Empty, m_FirmwareTmp);
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.LASTCHECKINI.ToString(), "SysLID_" + i.ToString() + "_NEED_AUTO_UPDATE", arrLastCheck[i].NeedUpdate ?? string.Empty, m_FirmwareTmp);
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.LASTCHECKINI.ToString(), "SysLID_" + i.ToString() + "_Community", arrLastCheck[i].CommunityName ?? "public", m_FirmwareTmp);
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.LASTCHECKINI.ToString(), "SysLID_" + i.ToString() + "_LatestServerFWversionName", arrLastCheck[i].LatestServerFWversionName ?? string.Empty, m_FirmwareTmp);
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.LASTCHECKINI.ToString(), "SysLID_" + i.ToString() + "_LatestServerFWversion", arrLastCheck[i].LatestServerFWversion ?? string.Empty, m_FirmwareTmp);
                }

                BRATEVEXNativeMethods.EncodeXMLFile(m_FirmwareTmp, m_FirmWare);

                if (File.Exists(m_FirmwareTmp))
                {
                    BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the GENERAL UpdateServiceLastCheck value into General.Instance, storing an empty
        /// string when GetAppSettingInfo returns null.
        /// </summary>
        public static bool ReadGeneral()
        {
            try
            {
                if (!File.Exists(m_FirmWare))
                {
                    return false;
                }

                bool status = BRATEVEXUtility.Decode(m_FirmWare, m_FirmwareTmp);
                if (!status)
                    return false;

                Entity.General.Instance.UpdateServiceLastCheck = BRATEVEXUtility.GetAppSettingInfo(
                    APPSETTINGTYPE.GENERAL, "UpdateServiceLastCheck", m_FirmwareTmp) ?? string.Empty;

                BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves General.Instance.UpdateServiceLastCheck under GENERAL. Decoding first keeps the
        /// LASTCHECKINI and FIRMWAREUPDATE sections; when no file exists, it starts from an empty
        /// temporary INI.
        /// </summary>
        public static bool WriteGeneral()
        {
            try
            {

                if (!File.Exists(m_FirmWare))
                {
                    BRATEVEXUtility.CreateNewFile(m_FirmwareTmp);
                }
                else
                {
                    bool status = BRATEVEXUtility.Decode(m_FirmWare, m_FirmwareTmp);
                    if (!status)
                        return false;
                }
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.GENERAL.ToString(), "UpdateServiceLastCheck",
                    Entity.General.Instance.UpdateServiceLastCheck ?? string.Empty, m_FirmwareTmp);

                BRATEVEXNativeMethods.EncodeXMLFile(m_FirmwareTmp, m_FirmWare);
                BRATEVEXUtility.DeleteFileINI(m_FirmwareTmp, true);
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }
    }
}
