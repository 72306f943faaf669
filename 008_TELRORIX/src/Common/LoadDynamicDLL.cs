/*
 * Every public query reduces a PrinterSetting or UpdateFWInfomation to a five-string target array
 * and hands Call a failure value and a lambda that runs one export. Call loads the library,
 * targets the printer, runs the lambda and frees the library in a finally block, so no handle
 * outlives a query. Text results are read through 1024-character StringBuilder buffers. Status and
 * info results travel through a temporary XML file that CallXml parses into
 * PrinterStatusProperties and then deletes. Separately, HandleDlls and ReleaseDlls keep a locked
 * list of handles for every library in the dlls folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using TELRORIX.Entity;
using TELRORIX.PrinterController;

namespace TELRORIX.Common
{
    /// <summary>
    /// Calls the per-model vendor library ("dlls\&lt;vendorDLL&gt;" beside the program, named in the SupportPrinters INI).
    /// Every call loads it, targets the printer (PiSetTargetPrinter, then PiSetCommunityName for a network printer
    /// and PiSetLanguage), calls one function and frees it. The functions return 1 on success.
    /// </summary>
    public static class LoadDynamicDLL
    {
        /// <summary>
        /// Export names passed to GetProcAddress. A name the library does not export makes
        /// GetFunction return null, and the call then ends with its failure value.
        /// </summary>
        public const string APIPiSetTargetPrinter = "PiSetTargetPrinter";
        public const string APIPiSetCommunityName = "PiSetCommunityName";
        public const string APIPiSetLanguage = "PiSetLanguage";
        public const string APIPiGetPrinterStatus = "PiGetPrinterStatus";
        public const string APIPiGetDeviceUniqueID = "PiGetDeviceUniqueID";
        private const string APIPiGetPrinterInfo = "PiGetPrinterInfo";
        private const string APIPiGetVersion = "PiGetVersion";
        private const string APIPiGetModelName = "PiGetModelName";
        private const string APIPiCompareVersion = "PiCompareVersion";
        private const string APIPiGetResult = "PiGetResult";
        private const string APIPiGetUpdateStatus = "PiGetUpdateStatus";
        /// <summary>
        /// Capacity, in characters, of every StringBuilder handed to a text export. The same number
        /// is passed as the in/out size, so the export is told it may write up to 1024 characters.
        /// </summary>
        private const int BUFFER_SIZE = 1024;

        /// <summary>
        /// Each delegate must match the native signature of its export, because
        /// Marshal.GetDelegateForFunctionPointer casts the pointer without checking it.
        /// </summary>
        public delegate int PiSetTargetPrinter(string printerName);
        public delegate int PiSetCommunityName(string communityName);
        public delegate int PiSetLanguage(string language);
        /// <summary>Writes the status XML (PrinterStatusProperties) to the file.</summary>
        public delegate int PiGetPrinterStatus(string filePath);
        public delegate int PiGetDeviceUniqueID(StringBuilder deviceUniqueID, ref int size);
        /// <summary>
        /// One shape shared by PiGetModelName and PiGetUpdateStatus, both of which are read through
        /// ReadText.
        /// </summary>
        private delegate int PiGetText(StringBuilder text, ref int size);
        private delegate int PiGetVersion(string versionName, StringBuilder version, ref int size);
        private delegate int PiCompareVersion(string versionName, string serverVersion);
        /// <summary>
        /// The export writes the update result into the ref int. GetResult seeds it with the
        /// caller's value first.
        /// </summary>
        private delegate int PiGetResult(ref int result);

        /// <summary>
        /// Returns zero without calling LoadLibrary when the file does not exist, and also when
        /// loading throws. isLog only decides whether the start line is logged.
        /// </summary>
        public static IntPtr LoadDll(string pathDll, bool isLog)
        {
            try
            {
                if (isLog)
                {
                    LogCtrl.WritelogInfo(LogMessage.MSG_DYNAMIC_DLL_START_LOAD + pathDll);
                }
                return File.Exists(pathDll) ? BRATEVEXNativeMethods.LoadLibrary(pathDll) : IntPtr.Zero;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// The handle is taken by ref and is set to zero even when freeing throws. Calling this
        /// twice on the same variable therefore frees it only once.
        /// </summary>
        public static void FreeDLL(ref IntPtr dll)
        {
            try
            {
                if (dll != IntPtr.Zero)
                {
                    BRATEVEXNativeMethods.FreeLibrary(dll);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            dll = IntPtr.Zero;
        }

        /// <summary>
        /// All four fields come from one status XML. When the library call or the XML read fails,
        /// printerStatus, TonerStatus, TrayStatus and AlertDescription all keep their earlier
        /// values.
        /// </summary>
        public static void GetPrinterStatus(ref PrinterSetting printer)
        {
            LogCtrl.WritelogInfo(LogMessage.GET_PRINTER_STATUS_1 + printer.nameOS);
            PrinterStatusProperties status = CallXml(printer.vendorDLL, Target(printer), APIPiGetPrinterStatus);
            if (status == null)
            {
                LogCtrl.WritelogInfo(LogMessage.GET_PRINTER_STATUS_8);
                return;
            }
            string printerStatus = string.Empty;
            PrinterUtil.GetPrinterStatus(status, ref printerStatus);
            printer.printerStatus = printerStatus;
            // Each list is built fresh and then assigned, so entries from an earlier query never
            // mix with new ones. GetTrayStatus also gets the printer by ref and may change it.
            var toners = new List<TonerStatus>();
            PrinterUtil.GetTonner(status, ref toners);
            printer.TonerStatus = toners;
            var trays = new List<TrayStatus>();
            PrinterUtil.GetTrayStatus(status, ref trays, ref printer);
            printer.TrayStatus = trays;
            var alerts = new List<AlertCodeString>();
            PrinterUtil.GetAlertDescription(status, ref alerts);
            printer.AlertDescription = alerts;
            LogCtrl.WritelogInfo(LogMessage.GET_PRINTER_STATUS_18 + printer.printerStatus);
        }

        /// <summary>
        /// The current tag is passed in as the starting value. serviceTag is written back only when
        /// the info XML was read and PrinterUtil.GetServiceTag reports success.
        /// </summary>
        public static void GetPrinterInfor(ref PrinterSetting printer)
        {
            string serviceTag = printer.serviceTag;
            if (GetServiceTag(printer.vendorDLL, Target(printer), ref serviceTag))
            {
                printer.serviceTag = serviceTag;
            }
        }

        /// <summary>
        /// Same steps as GetPrinterInfor, but for an update record.
        /// </summary>
        public static void GetPrinterInforEx(ref UpdateFWInfomation printer)
        {
            string serviceTag = printer.serviceTag;
            if (GetServiceTag(printer.vendorDLL, Target(printer), ref serviceTag))
            {
                printer.serviceTag = serviceTag;
            }
        }

        /// <summary>Firmware version of the part named param ("Network" when empty), as "param:version" too.</summary>
        public static void GetFirmwareVersion(ref PrinterSetting printer, string param)
        {
            // Example: with param null or empty and a reported version "1.2", firmwareVerisonStr
            // becomes "Network:1.2". With param "X" it becomes "X:1.2".
            string name = string.IsNullOrEmpty(param) ? Constant.TARGET_FIRMWARE_NAME_NETWORK : param;
            string version = GetVersion(printer.vendorDLL, Target(printer), name);
            if (version != null)
            {
                printer.firmwareVerison = version;
                printer.firmwareVerisonStr = name + ":" + version;
            }
        }

        public static void GetFirmwareVersionEx(ref UpdateFWInfomation printer, string param)
        {
            string name = string.IsNullOrEmpty(param) ? Constant.TARGET_FIRMWARE_NAME_NETWORK : param;
            string version = GetVersion(printer.vendorDLL, Target(printer), name);
            if (version != null)
            {
                printer.firmwareVersion = version;
                printer.firmwareVersionStr = name + ":" + version;
            }
        }

        public static void GetModelName(ref PrinterSetting printer)
        {
            // null is both the failure value of Call and what ReadText returns when the export
            // does not return 1. So modelNumber changes only on success.
            string model = Call<PiGetText, string>(printer.vendorDLL, Target(printer), APIPiGetModelName, null, ReadText);
            if (model != null)
            {
                printer.modelNumber = model;
            }
        }

        public static void GetModelNameEx(ref UpdateFWInfomation printer)
        {
            string model = Call<PiGetText, string>(printer.vendorDLL, Target(printer), APIPiGetModelName, null, ReadText);
            if (model != null)
            {
                printer.modelVersion = model;
            }
        }

        /// <summary>Compares the printer's firmware versionName with the server's version: a VERSION_COMPARE value, -1 on failure.</summary>
        public static int CompareVersion(PrinterSetting printer, string versionName, string serverVersion)
        {
            LogCtrl.WritelogInfo(string.Format(LogMessage.COMPARE_3, versionName, serverVersion));
            // -1 comes back when the library cannot be loaded or targeted or lacks the export. It
            // also comes back when the export itself returns -1.
            return Call<PiCompareVersion, int>(printer.vendorDLL, Target(printer), APIPiCompareVersion, -1, f => f(versionName, serverVersion));
        }

        public static int CompareVersionEx(UpdateFWInfomation printer, string versionName, string serverVersion)
        {
            LogCtrl.WritelogInfo(LogMessage.MSG_DYNAMIC_DLL_COMPARE_VERSION + versionName + " : " + serverVersion);
            return Call<PiCompareVersion, int>(printer.vendorDLL, Target(printer), APIPiCompareVersion, -1, f => f(versionName, serverVersion));
        }

        /// <summary>Result of the running firmware update (0 = done).</summary>
        public static bool GetResult(PrinterSetting printer, ref int result)
        {
            // value starts as the caller's result and is copied back even after a failure, so
            // result then keeps its input. ok is true only when the export returns 1.
            int value = result;
            bool ok = Call<PiGetResult, bool>(printer.vendorDLL, Target(printer), APIPiGetResult, false, f => f(ref value) == 1);
            result = value;
            LogCtrl.WritelogInfo(LogMessage.MSG_DYNAMIC_DLL_FUNCTION_GET_RESULT_1 + result);
            return ok;
        }

        /// <summary>Progress text of the running firmware update, empty when none.</summary>
        public static string GetUpdateStatus(PrinterSetting printer)
        {
            // A failed call's null becomes an empty string, so this method never returns null.
            return Call<PiGetText, string>(printer.vendorDLL, Target(printer), APIPiGetUpdateStatus, null, ReadText) ?? string.Empty;
        }

        #region Calls

        /// <summary>The printer a call is for: name, connection, model, driver and port.</summary>
        private static string[] Target(PrinterSetting printer)
        {
            // Call relies on this order: 0 is the OS printer name, 1 the connection mode, 2 the
            // model name, 3 the driver, 4 the port. An empty element 0 makes every call fail
            // before loading.
            return new[] { printer.nameOS, printer.modeConnect, printer.PrinterModelName, printer.driverName, printer.portName };
        }

        private static string[] Target(UpdateFWInfomation printer)
        {
            return new[] { printer.nameOS, printer.modeConnect, printer.PrinterModelName, printer.driverName, printer.portName };
        }

        /// <summary>
        /// Returns the buffer text only when the export returns 1. Any other return gives null, and
        /// the size written back is not used.
        /// </summary>
        private static string ReadText(PiGetText function)
        {
            var text = new StringBuilder(BUFFER_SIZE);
            int size = BUFFER_SIZE;
            return function(text, ref size) == 1 ? text.ToString() : null;
        }

        private static string GetVersion(string vendorDLL, string[] target, string versionName)
        {
            // versionName selects which firmware part the export reports. Any failure gives null.
            return Call<PiGetVersion, string>(vendorDLL, target, APIPiGetVersion, null, f =>
            {
                var version = new StringBuilder(BUFFER_SIZE);
                int size = BUFFER_SIZE;
                return f(versionName, version, ref size) == 1 ? version.ToString() : null;
            });
        }

        private static bool GetServiceTag(string vendorDLL, string[] target, ref string serviceTag)
        {
            // Same XML route as the status query, but through the PiGetPrinterInfo export.
            PrinterStatusProperties info = CallXml(vendorDLL, target, APIPiGetPrinterInfo);
            return info != null && PrinterUtil.GetServiceTag(info, ref serviceTag);
        }

        /// <summary>Calls a function that writes an XML file (as PiGetPrinterStatus does) and reads it back.</summary>
        private static PrinterStatusProperties CallXml(string vendorDLL, string[] target, string name)
        {
            string folder = LogCtrl.m_pathTempFolder;
            BRATEVEXUtility.CreateFolderTemp(folder);
            // The file name is a prefix, a timestamp and the XML extension. For example, a call at
            // 10:15:30.250 puts "yyyyMMdd.101530.250", with the day's digits in place of yyyyMMdd,
            // between prefix and extension.
            string file = folder + LogMessage.MAIN_WINDOW_CONST_PRINTER_STATUS + DateTime.Now.ToString(Constant.FORMAT_DATETIME_TEMP_FILE) + LogMessage.MAIN_WINDOW_CONST_XML_EXTEND;
            try
            {
                // The export writes the file itself. Only a return of 1 leads to parsing it.
                bool written = Call<PiGetPrinterStatus, bool>(vendorDLL, target, name, false, f => f(file) == 1);
                return written ? BRATEVEXUtility.ConvertXmlToObject<PrinterStatusProperties>(file) : null;
            }
            finally
            {
                // Runs whether parsing succeeds, returns null or throws, so no status XML is left
                // in the temp folder by this method.
                BRATEVEXUtility.DeleteFile(file);
            }
        }

        /// <summary>
        /// Loads the library, targets the printer, calls the function name and frees the library; failed gives failure.
        /// </summary>
        private static TResult Call<T, TResult>(string vendorDLL, string[] target, string name, TResult failed, Func<T, TResult> call) where T : Delegate
        {
            // Starting at zero lets the finally block's FreeDLL do nothing when loading never
            // happened.
            IntPtr dll = IntPtr.Zero;
            try
            {
                if (string.IsNullOrEmpty(vendorDLL) || string.IsNullOrEmpty(target[0]))
                {
                    LogCtrl.WritelogInfo(LogMessage.CALL_API_1);
                    return failed;
                }
                // The library is looked up in the dlls folder beside the program, under the name
                // vendorDLL.
                dll = LoadDll(BRATEVEXUtility.GetCurrentPathApp("dlls\\" + vendorDLL), false);
                if (dll == IntPtr.Zero)
                {
                    LogCtrl.WritelogInfo(LogMessage.CALL_API_3);
                    return failed;
                }
                // Targeting comes first because every later export acts on the printer set here.
                // Any return other than 1 ends the call.
                PiSetTargetPrinter setTarget = GetFunction<PiSetTargetPrinter>(dll, APIPiSetTargetPrinter);
                if (setTarget == null || setTarget(target[0]) != 1)
                {
                    LogCtrl.WritelogInfo(LogMessage.CALL_API_4);
                    return failed;
                }
                // The connection mode and model decide whether a community name is needed. The
                // name comes from the last-check record found by driver and port, or from the
                // CommunityName app setting when that record has none.
                if (BRATEVEXUtility.IsNeedSetCommunity(target[1], target[2]))
                {
                    var lastCheck = new LastCheckInfor();
                    PrinterUtil.GetLastCheck(new UpdateFWInfomation { driverName = target[3], portName = target[4] }, ref lastCheck);
                    string community = string.IsNullOrEmpty(lastCheck.communityName) ? AppSettings.CreateInstance().CommunityName : lastCheck.communityName;
                    PiSetCommunityName setCommunity = GetFunction<PiSetCommunityName>(dll, APIPiSetCommunityName);
                    // A rejected community name ends the call with the failure value, and no log
                    // line is written.
                    if (setCommunity == null || setCommunity(community) != 1)
                    {
                        return failed;
                    }
                }
                // Language is optional. A library without PiSetLanguage is used as it is, and a
                // rejected language is retried once with en-US, whose result is not checked.
                PiSetLanguage setLanguage = GetFunction<PiSetLanguage>(dll, APIPiSetLanguage);
                if (setLanguage != null && setLanguage(PrinterUtil.GetLanguageRENVELIN()) != 1)
                {
                    setLanguage("en-US");
                }
                // T decides the delegate type the export is cast to, so each caller's T must match
                // the export named by name.
                T function = GetFunction<T>(dll, name);
                if (function == null)
                {
                    LogCtrl.WritelogInfo(name + " missing in " + vendorDLL);
                    return failed;
                }
                // The lambda runs while the library is still loaded, and its result is returned
                // before the finally block frees the library.
                return call(function);
            }
            catch (Exception ex)
            {
                // Any exception, from marshalling, the export or the lambda, is logged and turned
                // into the failure value.
                LogCtrl.WritelogError(ex);
                return failed;
            }
            finally
            {
                FreeDLL(ref dll);
            }
        }

        /// <summary>
        /// Returns null when the library has no export of that name. Callers treat that as failure,
        /// except for PiSetLanguage, where it just skips the step.
        /// </summary>
        private static T GetFunction<T>(IntPtr dll, string name) where T : Delegate
        {
            IntPtr address = BRATEVEXNativeMethods.GetProcAddress(dll, name);
            return address == IntPtr.Zero ? null : (T)Marshal.GetDelegateForFunctionPointer(address, typeof(T));
        }

        #endregion

        // used by 001
        private static readonly List<IntPtr> m_LoadedDlls = new List<IntPtr>();

        /// <summary>Loads every vendor library ("dlls\*.dll" beside the program) ahead of the printer calls.</summary>
        public static void HandleDlls()
        {
            // Nothing changes when the dlls folder does not exist. Files that fail to load are
            // skipped and not recorded.
            string folder = BRATEVEXUtility.GetCurrentPathApp("dlls");
            if (!Directory.Exists(folder))
            {
                return;
            }
            // The same lock guards ReleaseDlls, so loading and freeing never touch the list at the
            // same time.
            lock (m_LoadedDlls)
            {
                foreach (string file in Directory.GetFiles(folder, "*.dll"))
                {
                    IntPtr dll = LoadDll(file, true);
                    if (dll != IntPtr.Zero)
                    {
                        m_LoadedDlls.Add(dll);
                    }
                }
            }
        }

        /// <summary>Frees the libraries that HandleDlls loaded.</summary>
        public static void ReleaseDlls()
        {
            lock (m_LoadedDlls)
            {
                for (int i = 0; i < m_LoadedDlls.Count; i++)
                {
                    IntPtr dll = m_LoadedDlls[i];
                    // FreeDLL zeroes only the local copy. Clear afterwards empties the list, so a
                    // second ReleaseDlls frees nothing.
                    FreeDLL(ref dll);
                }
                m_LoadedDlls.Clear();
            }
        }
    }
}
