/*
 * Loads printer support data from the encoded INI files in one folder into two shared stores. The
 * SupportPrinter singleton holds current-printer entries, and the PrinterUpdate singleton holds
 * per-printer update and alert data. ReadAllPrinterSupport decodes each file to a temp copy and
 * first calls GetSettingCurrentPrinter, which reads the CURRENT_PRINTER entries and fills the
 * static listName. It then calls GetPrinterUpdate, which reads one INI section per name in
 * listName. That order is required because listName is the only link between the two steps and is
 * rebuilt for each file. Errors are logged and skip the rest of the failing step rather than
 * stopping the load.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Globalization;
using TELRORIX.Entity;

namespace TELRORIX.Common
{
    public class SupportPrinter
    {
        /// <summary>
        /// Printer names from the file being processed. GetSettingCurrentPrinter sets this and
        /// GetPrinterUpdate reads it, so it holds only names from the latest file.
        /// </summary>
        public static List<string> listName;

        public SupportPrinter()
        {
        }

        /// <summary>
        /// Get danh sách từ các file *.ini
        /// </summary>
        /// <param name="rootFolder"></param>
        public static bool ReadAllPrinterSupport(string rootFolder)
        {
            try
            {
                // A new instance drops the previous LstCurrentPrinter and SysOidCount, so each
                // call rebuilds them from scratch.
                m_instance = new TELRORIX.Common.SupportPrinter();
                if (!Directory.Exists(rootFolder))
                {
                    LogCtrl.WritelogError(LogMessage.READ_ALL_PRINTER_1);
                    return false;
                }
                // Only *.INI files directly in rootFolder are read; subfolders are ignored.
                var fileDatas = FastDirectoryEnumerator.GetFiles(rootFolder, "*.INI", SearchOption.TopDirectoryOnly);

                if (fileDatas.Length == 0)
                {
                    LogCtrl.WritelogError(LogMessage.READ_ALL_PRINTER_2);
                    return false;
                }
                // Làm mới lại
                m_printerUpdate.PrinterModeNames.Clear();
                // PrinterModeNames was cleared just above, so entries from every file are appended
                // to an empty list. A file that fails is logged and the loop continues with the
                // next one.
                foreach (var fileData in fileDatas)
                {
                    try
                    {
                        var file = Path.Combine(rootFolder, fileData.Name);
                        if (string.IsNullOrEmpty(file) || !File.Exists(file)) continue;

                        // Each file is decoded into its own temp copy, named from the current time
                        // and deleted afterwards.
                        string tempFile = BRATEVEXUtility.GetAllUserTempPath("SupportPrinterTmp") + DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".ini";
                        var isDecode = BRATEVEXNativeMethods.DecodeXMLFile(file, tempFile);
                        // Only a decode result of 1 lets the file be read; any other value skips
                        // it, but the temp copy is still deleted if it exists.
                        if (isDecode == 1)
                        {
                            GetSettingCurrentPrinter(tempFile);
                            GetPrinterUpdate(tempFile);
                        }
                        if (File.Exists(tempFile))
                            File.Delete(tempFile);
                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogError(ex);
                    }
                }
                // Returns true once the folder has INI files, even if every file failed to decode
                // or parse.
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }
        #region Thông tin LoadList Printer

        private static void GetSettingCurrentPrinter(string tempFile)
        {
            try
            {
                // Reset for each file so GetPrinterUpdate sees only this file's names. If parsing
                // fails below, the list stays empty or partial, and only the names already read
                // get update data.
                listName = new List<string>();
                // Entries are keyed sysOID_0 to sysOID_{count-1}, so a count of 2 reads sysOID_0
                // and sysOID_1. A count that is not a number throws and is logged, and nothing is
                // added from this file.
                int count = Convert.ToInt32(BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.CURRENT_PRINTER, "sysOID_Count", tempFile));
                // The count adds up across files: after two files with 2 and 3 entries,
                // SysOidCount is 5.
                m_instance.SysOidCount += count;
                for (int i = 0; i < count; i++)
                {
                    CurrentPrinter currentPrinter = new CurrentPrinter();
                    currentPrinter.SysODriverName = new List<string>();
                    currentPrinter.SysOPNPHardwareID = new List<string>();
                    currentPrinter.SysOScanName = new List<string>();
                    currentPrinter.SysOExcludeDriverName = new List<string>();
                    currentPrinter.SysOid = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.CURRENT_PRINTER, "sysOID_" + i, tempFile);
                    currentPrinter.SysOName = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.CURRENT_PRINTER, "sysOID_" + i + "_Name", tempFile);
                    if (!string.IsNullOrEmpty(currentPrinter.SysOName))
                    {
                        // Only named entries are looked up later in GetPrinterUpdate, each under
                        // an INI section with that name.
                        listName.Add(currentPrinter.SysOName);
                    }
                    var excDriverNames = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.CURRENT_PRINTER, "sysOID_" + i + "_ExcludeDriverName", tempFile);
                    // An empty exclude value adds nothing. The driver, hardware ID and scan values
                    // below are split without that check, so an empty value adds one empty string.
                    if (!string.IsNullOrEmpty(excDriverNames))
                    {
                        // Values are semicolon-separated, so "A;B" becomes two entries.
                        var excDriverArr = excDriverNames.Split(';');
                        foreach (var item in excDriverArr)
                        {
                            currentPrinter.SysOExcludeDriverName.Add(item);
                        }
                    }
                    var driverNames = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.CURRENT_PRINTER, "sysOID_" + i + "_DriverName", tempFile);
                    var driverArr = driverNames.Split(';');
                    foreach (var item in driverArr)
                    {
                        currentPrinter.SysODriverName.Add(item);
                    }

                    var idNames = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.CURRENT_PRINTER, "sysOID_" + i + "_PNPHardwareID", tempFile);
                    var idArr = idNames.Split(';');
                    foreach (var item in idArr)
                    {
                        currentPrinter.SysOPNPHardwareID.Add(item);
                    }

                    var scanNames = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.CURRENT_PRINTER, "sysOID_" + i + "_ScanName", tempFile);

                    var scanArr = scanNames.Split(';');
                    foreach (var item in scanArr)
                    {
                        currentPrinter.SysOScanName.Add(item);
                    }
                    var timeOutUpdate = BRATEVEXUtility.GetAppSettingInfo(APPSETTINGTYPE.CURRENT_PRINTER, "sysOID_" + i + "_TimeOutUpdate", tempFile);
                    // Stored as the raw string, without parsing.
                    currentPrinter.SysOSTimeOutUpdate = timeOutUpdate;

                    m_instance.LstCurrentPrinter.Add(currentPrinter);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Current-printer entries from all files read by the last ReadAllPrinterSupport call.
        /// </summary>
        public List<CurrentPrinter> LstCurrentPrinter = new List<CurrentPrinter>();
        /// <summary>
        /// Sum of sysOID_Count over all files read.
        /// </summary>
        public int SysOidCount { get; set; }
        #endregion


        #region Thông tin Class Printer

        /// <summary>
        /// Đọc thông tin thiết bị
        /// </summary>
        /// <param name="tempFile"></param>
        private static void GetPrinterUpdate(string tempFile)
        {
            try
            {
                // Built for each file and appended to PrinterModeNames only if at least one
                // printer qualifies.
                var printerNames = new List<PrinterInforINI>();
                foreach (var item in listName)
                {
                    //Lấy thông tin
                    var objPrinter = new PrinterInforINI();
                    objPrinter.Name = item;
                    GetUpdateInfor(ref objPrinter, item, tempFile);
                    GetAlertINI(ref objPrinter, item, tempFile);
                    // A printer is kept only if its section yields alerts, modules, firmware names
                    // or a vendor DLL; a name whose section is empty is dropped.
                    if (objPrinter.AlertINI.Count > 0 || objPrinter.Modules.Count > 0 || objPrinter.firmwareVersionNameList.Count > 0 || !string.IsNullOrEmpty(objPrinter.vendorDLL))
                    {
                        printerNames.Add(objPrinter);
                    }
                }
                if (printerNames.Count == 0) return;

                m_printerUpdate.PrinterModeNames.AddRange(printerNames);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Đọc thông tin cảnh báo
        /// </summary>
        /// <param name="objPrinter"></param>
        /// <param name="name"></param>
        /// <param name="tempFile"></param>
        private static void GetAlertINI(ref PrinterInforINI objPrinter, string name, string tempFile)
        {
            try
            {
                List<Alert> alertINI = new List<Alert>();
                // Alert keys start at 1 (Smw_1_Alert_Code), while module keys in GetUpdateInfor
                // start at 0.
                int i = 1;
                while (true)
                {
                    Alert alert = new Alert();
                    var alCode = BRATEVEXUtility.ReadFileINI(name, "Smw_" + i.ToString(CultureInfo.InvariantCulture) + "_Alert_Code", tempFile).Trim();
                    // Reading stops at the first missing or blank code. With Smw_1 and Smw_3
                    // present but not Smw_2, only one alert is read.
                    if (string.IsNullOrEmpty(alCode)) break;

                    var arrAlCode = alCode.Split(';');
                    foreach (var item in arrAlCode)
                    {
                        // One alert can carry several codes; "10;11" gives two codes that share
                        // the same help message and PDF.
                        alert.AlertCode.Add(item);
                    }
                    alert.ShowMeHowMsgID = BRATEVEXUtility.ReadFileINI(name, "Smw_" + i.ToString(CultureInfo.InvariantCulture) + "_Alert_ShowMeHowMsgID", tempFile).Trim();
                    alert.ShowMeHowPDFFile = BRATEVEXUtility.ReadFileINI(name, "Smw_" + i.ToString(CultureInfo.InvariantCulture) + "_Alert_ShowMeHowPDFFile", tempFile).Trim();

                    alertINI.Add(alert);
                    i++;
                }
                // Assigned only after the loop, so if a read throws, objPrinter keeps its previous
                // AlertINI.
                objPrinter.AlertINI = alertINI;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Đọc thông tin Firmware/Driver/Software
        /// </summary>
        /// <param name="objPrinter"></param>
        /// <param name="name"></param>
        /// <param name="tempFile"></param>
        private static void GetUpdateInfor(ref PrinterInforINI objPrinter, string name, string tempFile)
        {
            try
            {
                // Both values are read from the section named after the printer and trimmed.
                var fwVerList = BRATEVEXUtility.ReadFileINI(name, "firmwareVersionNameList", tempFile).Trim();
                var vendorDLLer = BRATEVEXUtility.ReadFileINI(name, "vendorDLL", tempFile).Trim();
                if (!string.IsNullOrEmpty(vendorDLLer))
                {
                    objPrinter.vendorDLL = vendorDLLer;
                }
                if (!string.IsNullOrEmpty(fwVerList))
                {
                    var arrFwVerList = fwVerList.Split(';');
                    foreach (var item in arrFwVerList)
                    {
                        objPrinter.firmwareVersionNameList.Add(item);
                    }
                }

                List<ModuleIni> moduleINIList = new List<ModuleIni>();
                int i = 0;
                // Modules are read as modulename0, modulename0_version, modulename1 and so on,
                // until an index where both values are empty. One of the two being set is enough
                // to keep the entry and continue.
                while (true)
                {
                    ModuleIni module = new ModuleIni();
                    module.ModuleName = "modulename" + i.ToString();
                    module.ModuleNameValue = BRATEVEXUtility.ReadFileINI(name, "modulename" + i.ToString(), tempFile);
                    module.ModuleVersion = "modulename" + i.ToString();
                    module.ModuleVersionValue = BRATEVEXUtility.ReadFileINI(name, "modulename" + i.ToString() + "_version", tempFile);
                    if (string.IsNullOrEmpty(module.ModuleNameValue) && string.IsNullOrEmpty(module.ModuleVersionValue)) break;
                    moduleINIList.Add(module);
                    i++;
                }
                objPrinter.Modules = moduleINIList;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion

        private static SupportPrinter m_instance;
        /// <summary>
        /// Created on first use unless ReadAllPrinterSupport has already replaced it with a new
        /// instance.
        /// </summary>
        public static SupportPrinter Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SupportPrinter();
                }
                return m_instance;
            }
        }
        /// <summary>
        /// Taken from PrinterUpdate.Instance once, when this class is first used, and shared by
        /// every load.
        /// </summary>
        private static PrinterUpdate m_printerUpdate = PrinterUpdate.Instance;
    }
}
