/*
 * Stores alert settings in an encoded file in the all-users data folder and copies them to and
 * from a TELRORIX.Entity.AlertINI. Each read or write first decodes the file into a temporary INI
 * with a timestamped name, then works on the ALERT_DATA section one key at a time. A write encodes
 * the temporary file back over the original, and the temporary file is deleted when done. Only
 * ReadAlert calls SetPathAlert, so WriteAlert depends on an earlier call to either. Failures are
 * logged and returned as false.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TELRORIX.Common
{
    public class AlertInformation
    {
        public static string m_alert = string.Empty;
        private static string m_alertTmp = string.Empty;

        public static bool SetPathAlert()
        {
            try
            {
                string folderCurrent = BRATEVEXUtility.GetAppDataFolderName();
                // The timestamp goes down to hundredths of a second, so each call picks a new
                // temporary name, while the main file path stays the same.
                string date = DateTime.Now.ToString("yyyyMMddHHmmssff");

                m_alert = Path.Combine(BRATEVEXUtility.GetAllUserPath(folderCurrent), "AlertError.ini");
                m_alertTmp = Path.Combine(BRATEVEXUtility.GetAllUserPath(folderCurrent), date + "AlertErrorTmp.ini");

                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the file decodes, AlertCount is positive and IsShowSettingAlert
        /// is not ON. The header fields are filled even when it returns false. Entries are appended
        /// to alertINI.AlertFileInfor without clearing it, so a reused object keeps its earlier
        /// entries.
        /// </summary>
        public static bool ReadAlert(ref TELRORIX.Entity.AlertINI alertINI)
        {
            try
            {
                if (!SetPathAlert())
                    return false;

                if (!File.Exists(m_alert))
                    return false;

                bool status = BRATEVEXUtility.Decode(m_alert, m_alertTmp);
                if (!status)
                    return false;

                string printerName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.ALERT_DATA, "PrinterName", m_alertTmp);
                alertINI.PrinterName = !string.IsNullOrEmpty(printerName) ? printerName : string.Empty;

                string ShowSettingAlert = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.ALERT_DATA, "IsShowSettingAlert", m_alertTmp);
                alertINI.IsShowSettingAlert = !string.IsNullOrEmpty(ShowSettingAlert) ? ShowSettingAlert : "OFF";

                string sAlertCount = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.ALERT_DATA, "AlertCount", m_alertTmp);
                alertINI.AlertCount = sAlertCount;
                int iAlertCount = 0;
                if (!string.IsNullOrEmpty(sAlertCount))
                {
                    // A non-numeric count is taken as zero, so the read returns false below.
                    int.TryParse(sAlertCount, out iAlertCount);
                }

                // When ON is set, the stored entries are skipped entirely and the call returns
                // false.
                if (iAlertCount <= 0 || PrinterController.PrinterUtil.CompareValue(alertINI.IsShowSettingAlert, "ON"))
                {
                    BRATEVEXUtility.DeleteFileINI(m_alertTmp, true);
                    return false;
                }

                // Keys are numbered from zero: an AlertCount of 2 reads AlertDescription_0,
                // TimeLastCheck_0, AlertDescription_1 and TimeLastCheck_1.
                for (int i = 0; i < iAlertCount; i++)
                {
                    TELRORIX.Entity.AlertFileInformation alertFileInfor = new TELRORIX.Entity.AlertFileInformation();
                    alertFileInfor.AlertDescription = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.ALERT_DATA, "AlertDescription_" + i.ToString(), m_alertTmp);
                    alertFileInfor.TimeLastCheck = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.ALERT_DATA, "TimeLastCheck_" + i.ToString(), m_alertTmp);

                    alertINI.AlertFileInfor.Add(alertFileInfor);
                }

                BRATEVEXUtility.DeleteFileINI(m_alertTmp, true);

                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Decodes the existing file first so that keys not written here are kept; if no file
        /// exists, it starts from a new empty temporary file. Null strings are saved as empty,
        /// except IsShowSettingAlert, which falls back to OFF.
        /// </summary>
        public static bool WriteAlert(TELRORIX.Entity.AlertINI alertINI)
        {
            try
            {
                if (!File.Exists(m_alert))
                {
                    BRATEVEXUtility.CreateNewFile(m_alertTmp);
                }
                else
                {
                    bool status = BRATEVEXUtility.Decode(m_alert, m_alertTmp);
                    if (!status)
                        return false;
                }

                List<TELRORIX.Entity.AlertFileInformation> arrAlertFileInfor = alertINI.AlertFileInfor;

                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.ALERT_DATA.ToString(), "PrinterName", alertINI.PrinterName ?? string.Empty, m_alertTmp);
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.ALERT_DATA.ToString(), "IsShowSettingAlert", alertINI.IsShowSettingAlert ?? "OFF", m_alertTmp);

                int iAlertCount = arrAlertFileInfor.Count;
                BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.ALERT_DATA.ToString(), "AlertCount", iAlertCount.ToString(), m_alertTmp);

                // Keys above the new count, left by an earlier and longer write, are not removed
                // here; readers stop at AlertCount.
                for (int i = 0; i < iAlertCount; i++)
                {
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.ALERT_DATA.ToString(), "AlertDescription_" + i.ToString(), arrAlertFileInfor[i].AlertDescription ?? string.Empty, m_alertTmp);
                    BRATEVEXUtility.WriteFileINI(APPSETTINGTYPE.ALERT_DATA.ToString(), "TimeLastCheck_" + i.ToString(), arrAlertFileInfor[i].TimeLastCheck ?? string.Empty, m_alertTmp);
                }

                BRATEVEXNativeMethods.EncodeXMLFile(m_alertTmp, m_alert);
                BRATEVEXUtility.DeleteFileINI(m_alertTmp, true);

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
