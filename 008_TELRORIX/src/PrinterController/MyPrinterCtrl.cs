/*
 * Builds the list of usable printers and picks a default one. LoadPrinter first reads installed
 * printer names and the OS default flag, fills in port and driver from local and connected print
 * queues, and passes the sorted entries to PrinterUtil.CompareDriverName to build the caller's
 * list. LoadPrinterCtrl then adds INI data by model name and keeps only printers for which
 * GetPrinterSettings succeeds. GetPrinterSettings probes network printers and records the outcome
 * in the static PrinterUtil.isConnectPrinter. Results go back through ref parameters and return
 * values rather than instance state.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using TELRORIX.Common;
using TELRORIX.Entity;

namespace TELRORIX.PrinterController
{
    /// <summary>
    /// Results are handed back through ref parameters and return values; the only instance state is
    /// the settings reference read by LoadPrinterName.
    /// </summary>
    public class MyPrinterCtrl
    {
        /// <summary>
        /// Static, so a single list is shared by every instance and lasts as long as the process.
        /// </summary>
        public static List<PrinterProperty> lstPrinterProperty = new List<PrinterProperty>();

        /// <summary>
        /// Its LstCurrentPrinter list is used by LoadPrinterName to order the spool entries and to
        /// match drivers.
        /// </summary>
        private AppSettings m_Setting = AppSettings.CreateInstance();
        #region Load Printer

        public MyPrinterCtrl()
        {
        }

        #region Read lstPrinter from Control.ini and Spool
        //read inf from ini file
        public bool LoadPrinter(ref List<PrinterSetting> lstPrinters)
        {
            // Clearing first keeps entries from an earlier call out of this load's results.
            lstPrinters.Clear();
            //get list printer from SPOOL
            if (!LoadPrinterName(ref lstPrinters))
            {
                // Returning here skips the INI step, so the list stays as LoadPrinterName left it.
                return false;
            }
            //get list printer from Control.ini file
            lstPrinters = LoadPrinterCtrl(lstPrinters);
            // The assignment above points the caller's variable at a new, filtered list. The
            // method still returns true if every printer was filtered out; for example, two
            // spooled network printers that are both offline leave an empty list and true.
            return true;
        }

        /// <summary>
        /// Returns a new list holding only the input printers for which GetPrinterSettings succeeds
        /// with firmware reading on; the input list is not shortened.
        /// </summary>
        public List<PrinterSetting> LoadPrinterCtrl(List<PrinterSetting> lstPrinters)
        {
            List<PrinterSetting> lstTemps = new List<PrinterSetting>();

            PrinterInforINI iniInfor;
            PrinterSetting printerTemp;
            #region get data for register printer
            foreach (PrinterSetting printer in lstPrinters)
            {
                // INI data is looked up by model name; a null result leaves the printer's own
                // values as they were.
                iniInfor = PrinterUtil.GetInforPrinterFromINI(printer.PrinterModelName);
                if (iniInfor != null)
                {
                    // Each INI value replaces the printer's own only when it is present, so a
                    // missing entry never clears existing data.
                    if (iniInfor.firmwareVersionNameList != null)
                    {
                        printer.firmwareVersionNameList = iniInfor.firmwareVersionNameList;
                    }
                    if (!string.IsNullOrEmpty(iniInfor.vendorDLL))
                    {
                        printer.vendorDLL = iniInfor.vendorDLL;
                    }
                }
                // A foreach variable cannot be passed by ref, so it is copied to a local first.
                printerTemp = printer;
                // Printers whose connection check fails or whose mode is neither network nor USB
                // are dropped here.
                if (GetPrinterSettings(ref printerTemp, true))
                {

                    lstTemps.Add(printerTemp);
                }
            }
            #endregion
            // Icons are resolved only for the printers that were kept.
            foreach (PrinterSetting printerSetting in lstTemps)
            {
                PrinterUtil.GetRealIconPrinter(printerSetting);
            }

            return lstTemps;
        }
        #endregion
        #region Read Spool
        /// <summary>
        /// Get data from Spool
        /// </summary>
        /// <param name="lstPrinters"></param>
        /// <returns></returns>
        public bool LoadPrinterName(ref List<PrinterSetting> lstPrinters, bool isShowLog = true)
        {
            // Any exception in the spool or queue reads ends in a logged false.
            try
            {
                var lstPrinterShowMainForm = new List<PrinterSetting>();

                // One PrinterSettings object is reused: setting PrinterName lets IsDefaultPrinter
                // report on that printer for each name.
                PrinterSettings delprinter = new PrinterSettings();

                foreach (string printer in PrinterSettings.InstalledPrinters)
                {
                    PrinterSetting prn = new PrinterSetting();
                    prn.nameOS = @printer;

                    delprinter.PrinterName = @printer;

                    // The default flag is stored as Constant.TRUE_VALUE or FALSE_VALUE, which
                    // GetDefaultPrinterOnListCtrl compares against later.
                    if (delprinter.IsDefaultPrinter)
                        prn.isDefault = Constant.TRUE_VALUE;
                    else
                        prn.isDefault = Constant.FALSE_VALUE;
                    lstPrinterShowMainForm.Add(prn);
                }


                //Get the PrinterList

                // Create a new print server, which points to the local machine

                var server = new PrintServer();
                // Get a list of all of the queues on the server

                var printQueues = server.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });

                // Queues cover both local and connection printers, and each queue copies its port
                // and driver onto the first entry whose OS name matches.
                foreach (var prn in printQueues)
                {
                    //Display the main-list printers name

                    foreach (PrinterSetting ps in lstPrinterShowMainForm)
                    {

                        // The break means that only the first matching entry is updated when names
                        // repeat.
                        if (PrinterUtil.CompareValue(prn.Name, ps.nameOS))
                        {

                            ps.portName = prn.QueuePort.Name;
                            ps.driverName = prn.QueueDriver.Name;
                            break;
                        }
                    }

                }

                // Entries are reordered using the port names of the current printers from settings
                // before being matched.
                var lstSetting = PrinterUtil.SortPrinterListWithPortName(lstPrinterShowMainForm, m_Setting.LstCurrentPrinter);
                foreach (PrinterSetting printerSetting in lstSetting)
                {
                    // Only entries that got a driver name from a queue match reach
                    // CompareDriverName, which is the only call here that receives lstPrinters.
                    if (!string.IsNullOrEmpty(printerSetting.driverName))
                    {
                        PrinterUtil.CompareDriverName(ref lstPrinters, printerSetting, m_Setting.LstCurrentPrinter, isShowLog);
                    }
                }
                // True only if CompareDriverName added at least one printer.
                return (lstPrinters.Count != 0);
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }
        #endregion
        #region GetPrinterSettings

        /// <summary>
        ///  Get Printer Setting form printer to display on Reginter Printer Form
        /// </summary>
        /// <param name="printer">Printer需要获取信息</param>
        /// <param name="isGetFirmware">Also read the firmware information</param>
        /// <returns></returns>
        public bool GetPrinterSettings(ref PrinterSetting printer, bool isGetFirmware = false)
        {
            // Filled by getPortAddress from the printer; the connection probe below uses it.
            string szConnStr = string.Empty;

            PrinterUtil.getPortAddress(ref szConnStr, printer);
            // The mode is matched by the literal strings "NetWork" and "USB"; any other value
            // takes the final branch.
            bool isNetWorkConnect = PrinterUtil.CompareValue(printer.modeConnect, "NetWork");
            bool isUSB = PrinterUtil.CompareValue(printer.modeConnect, "USB");

            #region getPrinterInfoUtilFromPrinter
            if (isNetWorkConnect || isUSB)
            {
                if (isNetWorkConnect)
                {
                    // The probe result is stored in the static PrinterUtil.isConnectPrinter, so it
                    // outlives this call and reflects the last network printer checked.
                    PrinterUtil.isConnectPrinter = PrinterUtil.GetPrinterInfor(ref printer, szConnStr, true);

                    if (!PrinterUtil.isConnectPrinter)
                    {
                        // An unreachable network printer is marked with the localized offline text
                        // and returns false before any status or firmware read.
                        printer.printerStatus = LocalizeHelper.Content(LocalizeID.IDS_E_OFFLINE);
                        return false;
                    }
                }
                // USB printers skip the connection probe and go straight to the status read, so
                // they always return true here.
                PrinterUtil.GetPrinterStatusUtil(ref printer, isGetFirmware);
                return true;
            }
            else
            {
                // The mode is overwritten with "Other" and the method reports failure.
                printer.modeConnect = "Other";
                return false;
            }
            #endregion
        }
        #endregion

        #region get Printer DefaultOnMainForm
        /// <summary>
        /// Choose default printer from List Printer
        /// </summary>
        /// <param name="nameDefault"></param>
        /// <param name="printerList"></param>
        /// <returns></returns>
        public bool GetDefaultPrinterOnListCtrl(List<PrinterSetting> printerList, ref string nameDefault)
        {
            // Picks a default in three passes, each of which saves the choice, marks it
            // "PrinterDefault" and returns its OS name: first the printer flagged as OS default,
            // then the name saved in user settings, then the first entry. Example: A not flagged
            // but saved, B flagged, gives B.
            try
            {
                // Read once before the loops, so the saved name is used only when no printer
                // carries the OS default flag.
                string printerNameInMyPrinter = UserSettings.Instance.CurrentDefaultPrinterName;
                for (int i = 0; i < printerList.Count(); i++)
                {
                    if (PrinterUtil.CompareValue(printerList[i].isDefault, Constant.TRUE_VALUE))
                    {
                        PrinterUtil.SavePrinterDefault(printerList[i]);
                        printerList[i].statusDefault = "PrinterDefault";
                        nameDefault = printerList[i].nameOS;
                        return true;
                    }

                }

                // Reached only when no printer is flagged as the OS default.
                for (int i = 0; i < printerList.Count(); i++)
                {
                    if (PrinterUtil.CompareValue(printerList[i].nameOS, printerNameInMyPrinter))
                    {
                        PrinterUtil.SavePrinterDefault(printerList[i]);
                        printerList[i].statusDefault = "PrinterDefault";
                        nameDefault = printerList[i].nameOS;
                        return true;
                    }

                }
                // An empty list reports false and leaves nameDefault unchanged.
                if (printerList.Count == 0)
                {
                    return false;
                }
                //If Not found, Select first printer
                PrinterUtil.SavePrinterDefault(printerList[0]);
                // Fallback when neither the OS flag nor the saved name matched.
                printerList[0].statusDefault = "PrinterDefault";
                nameDefault = printerList[0].nameOS;
                return true;
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
                // On an exception the name is still set to the first printer's, but the method
                // reports false.
                nameDefault = printerList[0].nameOS;
                return false;

            }
        }
        #endregion
        /// <summary>
        /// Get Printer Setting With Printer Ip in list register
        /// </summary>
        /// <param name="defaultPrinter">Printer need to get setting</param>
        /// <param name="ipAddressDefaultPrinter">Ip address of the printer</param>
        /// <returns></returns>
        public bool GetCurrentPrinterCtrl(ref PrinterSetting defaultPrinter, string ipAddressDefaultPrinter, bool callFromDefault)
        {
            // A null defaultPrinter throws inside this try when its nameOS is read, so it ends in
            // a logged false.
            try
            {

                /* Get Latest printer information form control.ini*/
                defaultPrinter = PrinterUtil.GetPrinterUtilWithNameAndIP(ipAddressDefaultPrinter, defaultPrinter.nameOS, callFromDefault);

                // The printer object is replaced by the one found by IP address and OS name before
                // the reset, so the reset and the settings read act on that object.
                PrinterUtil.ResetPropertyPrinter(ref defaultPrinter);

                // Firmware is not read here, unlike the INI load path.
                if (!GetPrinterSettings(ref defaultPrinter, false))
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                // Logged and reported as false; defaultPrinter may already point to the
                // replacement object by then.
                LogCtrl.WritelogError(ex);
                return false;
            }

            return true;
        }
        #endregion
    }
}
