/*
 * Lists and describes the Windows printers that a monitoring UI shows, and keeps the records
 * behind that view. CheckAddressPrinter first classifies each printer's port as USB, WSD or TCP/IP
 * and fills modeConnect and an address. Later steps read that address back through getPortAddress
 * and identify the model in one of two ways: SNMP queries made through native calls that return a
 * sysOID, or USB hardware IDs that GetListPrinterUSB collects from WMI, which must run before
 * CheckConnectPrinterUSB. Status replies are turned into alert, toner and tray entries, icons are
 * resolved per Windows version, and queues that share a device ID or port are merged into one
 * entry. Last-check and update records, the printer list, the WSD cache, the USB device list and
 * the native output buffers are static state shared by every call.
 */
using TELRORIX.Common;
using TELRORIX.Entity;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;

using System.Net.Security;
using System.Security.Principal;

namespace TELRORIX.PrinterController
{
    /// <summary>
    /// Every member is static, so callers share the fields below: the USB device list, the WSD
    /// address cache, the native output buffers and the printer list. What one call stores there is
    /// seen by the next.
    /// </summary>
    public class PrinterUtil
    {
        // Fields
        private const int resizedW = 160;
        /// <summary>
        /// 160 pixels is the square icon size; ResizeImage writes the same value as 0xa0 and
        /// FuncDiscovery passes it as a literal.
        /// </summary>
        private const int resizedH = 160;

        // Methods
        public static bool CheckAlertCodeINI(ref string alertCharset, ref string errorCode, string printerModelName)
        {
            // Finds the first alert code from the model's INI entries that occurs anywhere in
            // alertCharset, stores it in errorCode and rewrites alertCharset through
            // SetFormatAlert. alertCharset stays unchanged unless a code is found. If the model
            // has no INI alerts, or anything throws, the result is false.
            try
            {
                // errorCode is cleared before the search, so a false return never carries a code
                // left from an earlier call.
                errorCode = string.Empty;
                List<Alert> alertINI = GetAlertINI(printerModelName);
                if (alertINI == null)
                {
                    return false;
                }
                foreach (Alert alert in alertINI)
                {
                    if (alert.AlertCode.Count == 0)
                    {
                        continue;
                    }
                    foreach (string code in alert.AlertCode)
                    {
                        // This is a plain substring test in INI order, so a short code inside a
                        // longer one also matches: "1-2" is found in "11-23". The first code found
                        // in INI order wins.
                        if (alertCharset.Contains(code))
                        {
                            errorCode = code;
                            // SetFormatAlert's result is ignored; because a code was found, the
                            // method reports true even if the formatting step failed.
                            SetFormatAlert(ref alertCharset, ref errorCode);
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Removes every colon and every occurrence of errorCode, trims, makes sure the text ends
        /// with a period and appends the code in brackets. Example: "Jam in tray 1: 12-345" with
        /// code "12-345" becomes "Jam in tray 1 12-345", then "Jam in tray 1", then "Jam in tray 1.
        /// [12-345]".
        /// </summary>
        public static bool SetFormatAlert(ref string alertCharset, ref string errorCode)
        {
            try
            {
                alertCharset = alertCharset.Replace(":", string.Empty).Replace(errorCode, string.Empty).Trim();
                // If nothing is left after trimming, Substring(-1) throws and the catch returns
                // false, with alertCharset already stripped. An empty errorCode makes
                // String.Replace throw and also ends in false.
                string str = alertCharset.Substring(alertCharset.Length - 1);
                if (!str.Equals("."))
                {
                    alertCharset = alertCharset + ".";
                }
                alertCharset = string.Format("{0} [{1}]", alertCharset, errorCode);
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        // Properties
        private static LastCheckINI LastCheck = TELRORIX.Entity.LastCheckINI.Instance;
        /// <summary>
        /// These localized strings are read once, when the class is first used, so a later language
        /// change does not reach them.
        /// </summary>
        private static string m_unknowStr = LocalizeHelper.Content(LocalizeID.IDS_UNKNOW);
        private static string m_atLeastOneStr = LocalizeHelper.Content("IDS_OVERVIEW_STATUS_ATLEASTONE");
        private static string m_showMeHowStr = LocalizeHelper.Content(LocalizeID.IDS_SHOW_ME_HOW);
        private static string m_findOutMoreStr = LocalizeHelper.Content(LocalizeID.IDS_FIND_OUT_MORE);
        private static string m_updateNowStr = LocalizeHelper.Content(LocalizeID.IDS_UPDATE_NOW);
        /// <summary>
        /// The AppSettings instance created when the class loads supplies the community name,
        /// timeouts, URL templates and configured model list used throughout the class.
        /// </summary>
        private static AppSettings m_appSettings = AppSettings.CreateInstance();
        /// <summary>
        /// GetPrinterUtilWithNameAndIP and GetPrinterUtilWithName search this list, matching by OS
        /// name.
        /// </summary>
        public static List<PrinterSetting> m_printerListUtil = new List<PrinterSetting>();
        public static PrinterSetting m_defaultPrinterUtil = new PrinterSetting();
        public static PrinterView m_printerViewUtil = new PrinterView();
        public static string m_defaultPrinterName = string.Empty;
        /// <summary>
        /// GetPrinterUtilWithNameAndIP sets this to the resolved address when it is called for the
        /// default printer.
        /// </summary>
        public static string m_defaultPrinterPort = string.Empty;
        /// <summary>
        /// Holds the reply result of the last GetPrinterInfor call made through
        /// CheckConnectPrinterNetWork.
        /// </summary>
        public static bool isConnectPrinter = false;
        /// <summary>
        /// Output buffer of up to 0x200 (512) characters for the native WSD address lookup. Every
        /// CheckAddressPrinter call overwrites it, so its text is valid only right after that call.
        /// </summary>
        public static StringBuilder ipAddressWSD = new StringBuilder(0x200);
        public static List<HyperlinkPDF> lstHyperLink = new List<HyperlinkPDF>();
        /// <summary>
        /// Each case-insensitive pattern splits a description into two groups. The model group
        /// starts with a fixed vendor word and runs up to a semicolon or comma. The firmver group
        /// appears after "controller", after "ESS", after "version", as a V-number, as a bare
        /// dotted number, or as "PS" and a number. For instance, the fourth pattern reads
        /// "&lt;vendor&gt; M1; V1.02" as model "&lt;vendor&gt; M1" and firmver "V1.02".
        /// </summary>
        public static Regex[] reWithVer = new Regex[]{
        new Regex(@"(^|\s)(?<model>dell [^;,]+?); (.+?, |)controller (?<firmver>\S+)(, |$)", RegexOptions.IgnoreCase),
        new Regex(@"(^|\s)(?<model>dell [^;,]+?)\s*;\s*ESS\s*(?<firmver>(|EM|PS)\S+?)\s*(,|$)", RegexOptions.IgnoreCase),
        new Regex(@"(^|\s)(?<model>dell [^;,]+?) version (?<firmver>\S+)(\s|$)", RegexOptions.IgnoreCase),
        new Regex(@"(^|\s)(?<model>dell [^;,]+?);? (?<firmver>V[0-9.]+)(\s|;|$)", RegexOptions.IgnoreCase),
        new Regex(@"(^|\s)(?<model>dell [^;,]+?); (?<firmver>[0-9.]+)(\s|;|$)", RegexOptions.IgnoreCase),
        new Regex(@"(^|\s)(?<model>dell [^;,]+?); (.+?, |)(?<firmver>PS [0-9.]+)(, |$)", RegexOptions.IgnoreCase)};
        /// <summary>
        /// These fallback patterns capture only the model. The first stops the model before "
        /// version ", "; " or " V" followed by a digit. The second needs the whole string to be the
        /// vendor word, one token and optional descriptor words such as " laser" or " wireless".
        /// </summary>
        public static Regex[] reWithoutVer = new Regex[]{
        new Regex(@"(^|\s)(?<model>dell [^;,]+?)( version |; | V\d)", RegexOptions.IgnoreCase),
        new Regex(@"(^|\s)(?<model>dell \S+( laser| multi-?function| printer| color| mfp| mono| monochrome| wireless| all in one| inkjet| network)*)$", RegexOptions.IgnoreCase)};
        /// <summary>
        /// Matches two digit runs joined by a dash, with optional spaces around it, as in "12-345"
        /// or "12 - 345".
        /// </summary>
        public static Regex reAlert = new Regex(@"\d+\s*-\s*\d+", RegexOptions.IgnoreCase);
        /// <summary>
        /// Keeps the last address resolved for each WSD port name; CheckAddressPrinter falls back
        /// to it when the native lookup fails for that port.
        /// </summary>
        private static Dictionary<string, string> lstWSDAndIPPort = new Dictionary<string, string>();
        /// <summary>
        /// Holds the USB devices from the last GetListPrinterUSB call; CheckConnectPrinterUSB
        /// returns false while it is empty.
        /// </summary>
        public static List<PNPUSB> lstPNPUSBprinterUtil = new List<PNPUSB>();
        /// <summary>
        /// Output buffer of up to 0x1000 (4096) characters for the native icon-path lookup in
        /// FuncDiscovery, shared by every call.
        /// </summary>
        public static StringBuilder iconPath = new StringBuilder(0x1000);
        /// <summary>
        /// These are per-user icon folders. Win8Icon receives PNGs named after the model,
        /// Win8IconTemp is searched by GetIconWin8 for PNGs named after the OS printer name, and
        /// Win7Icon receives PNGs written by SaveIcon.
        /// </summary>
        private static readonly string folderIconWin8 = (BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(@"FolderIconPrinter\Win8Icon"));
        private static readonly string folderIconWin8Temp = (BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(@"FolderIconPrinter\Win8IconTemp"));
        private static readonly string folderIconWin7 = (BRATEVEXUtility.GetUserPath() + BRATEVEXUtility.GetFolderTemp(@"FolderIconPrinter\Win7Icon"));
        /// <summary>
        /// GetUserManualUri folds the nb and nn language codes into no before its language lookup.
        /// </summary>
        private static readonly string NORSK_LANG_CODE = "no";
        private static readonly string NORSK_BK_LANG_CODE = "nb";
        private static readonly string NORSK_NL_LANG_CODE = "nn";
        /// <summary>
        /// Sorts the display and ignore name lists of grouped printers; the order is whatever
        /// BRATEVEXUtility.Compare defines.
        /// </summary>
        public static Comparison<string> comparisonN = (name1, name2) => BRATEVEXUtility.Compare(name1, name2);

        /// <summary>
        /// Walks the table under the first OID with GetNextMIBWithIPAddress and takes the last arc
        /// of the first returned OID as a row index. It then reads three OIDs built from that index
        /// one by one. Only the third value, characterSet, is returned; it stays empty when the
        /// walk returns nothing or that read fails.
        /// </summary>
        public static string GetCurrentLocalization(string ipAddressDefaultPrinter, string communityName)
        {
            List<ListOID> nextMIBWithIPAddress = new List<ListOID>();
            string language = string.Empty;
            string country = string.Empty;
            string characterSet = string.Empty;
            nextMIBWithIPAddress = GetNextMIBWithIPAddress(ipAddressDefaultPrinter, communityName, "1.3.6.1.2.1.43.5.1.1.2");
            if (nextMIBWithIPAddress.Count > 0)
            {
                // Example: if the walk's first OID ends in ".5", the character set is read from
                // "1.3.6.1.2.1.43.7.1.1.4.1.5", and the two reads above use the same suffix.
                language = GetMIBWithIPAddress(ipAddressDefaultPrinter, communityName, "1.3.6.1.2.1.43.7.1.1.2.1." + nextMIBWithIPAddress[0].index);
                country = GetMIBWithIPAddress(ipAddressDefaultPrinter, communityName, "1.3.6.1.2.1.43.7.1.1.3.1." + nextMIBWithIPAddress[0].index);
                characterSet = GetMIBWithIPAddress(ipAddressDefaultPrinter, communityName, "1.3.6.1.2.1.43.7.1.1.4.1." + nextMIBWithIPAddress[0].index);
            }
            return characterSet;
        }

        /// <summary>
        /// Builds one AlertString for each AlertCodeString of the printer. Every entry is tagged
        /// "PrinterError" and uses alert1.png, the icon GetIconError picks when all alerts are
        /// warnings. A null AlertDescription gives an empty list, never null.
        /// </summary>
        public static List<AlertString> ConvertListAlertErrorString(PrinterSetting printer)
        {
            List<AlertCodeString> alertDescription = printer.AlertDescription;
            if (alertDescription == null)
            {
                return new List<AlertString>();
            }
            List<AlertString> alertStrings = new List<AlertString>();
            foreach (AlertCodeString str in alertDescription)
            {
                AlertString item = new AlertString();
                item.alert_id = "PrinterError";
                item.isWarning = str.IsWarning;
                // The show-me-how fields are filled only when the entry has a code, the printer
                // has a model name, and the model's INI lists that exact code. In every other case
                // they stay unset.
                if (!string.IsNullOrEmpty(str.AlertCode) && !string.IsNullOrEmpty(printer.PrinterModelName))
                {
                    Alert errorMessage = GetErrorMessage(str.AlertCode, printer.PrinterModelName);
                    if (errorMessage != null)
                    {
                        // The ?? guards keep both fields non-null when the INI entry or the
                        // localized lookup gives null.
                        item.alert_code = LocalizeHelper.Content(errorMessage.ShowMeHowMsgID) ?? string.Empty;
                        item.alert_showmehow_id = errorMessage.ShowMeHowPDFFile ?? string.Empty;
                        item.alert_showmehow = m_showMeHowStr;
                    }
                }
                item.alert_text = str.AlertString;
                item.alert_link = m_findOutMoreStr;
                item.alert_icon = "pack://application:,,,/Image/alert1.png";
                alertStrings.Add(item);
            }
            return alertStrings;
        }

        /// <summary>
        /// Adds one AlertDescription for each alert of the printer, with the red multi-alert icon
        /// and a text width of maxWidth minus 185; maxWidth 600 gives alert_width 415. When
        /// isClosedAlert is set and m_lstAlertErrorText has entries, an alert whose text matches
        /// one of them (trimmed, case-insensitive) is left out. Otherwise every alert is added.
        /// </summary>
        public static void ConvertListAlertDescription(PrinterSetting printer, ref ListAlertDescription alertDescription, List<string> m_lstAlertErrorText, bool isClosedAlert, double maxWidth)
        {
            try
            {
                List<AlertCodeString> lstAlertCode = printer.AlertDescription;
                if (lstAlertCode == null)
                {
                    return;
                }
                foreach (AlertCodeString str in lstAlertCode)
                {
                    AlertDescription item = new AlertDescription();
                    item.alert_id = "PrinterError";
                    item.alert_isWarning = str.IsWarning;
                    // The period test looks at the trimmed text but appends to the untrimmed
                    // string. AlertCodeString must be a class, because a struct field of a foreach
                    // variable could not be assigned, so the change is written into the printer's
                    // own list. A second call adds no further period.
                    if (!string.IsNullOrEmpty(str.AlertString))
                    {
                        string trimmedText = str.AlertString.Trim();
                        string lastChar = trimmedText.Substring(trimmedText.Length - 1);
                        if (!lastChar.Equals("."))
                        {
                            str.AlertString = str.AlertString + ".";
                        }
                    }
                    item.alert_text = str.AlertString;
                    item.alert_link = m_findOutMoreStr;
                    item.alert_icon = "pack://application:,,,/Image/ico_multiAlert_red.png";
                    item.alert_width = maxWidth - 185.0;
                    // The comparison uses the text after the period was added, so an entry in
                    // m_lstAlertErrorText must end with that period to hide an alert.
                    if (isClosedAlert && (m_lstAlertErrorText.Count > 0))
                    {
                        bool flag = false;
                        foreach (string alertErrorText in m_lstAlertErrorText)
                        {
                            if (CompareValue(alertErrorText, item.alert_text))
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            alertDescription.Add(item);
                        }
                    }
                    else
                    {
                        alertDescription.Add(item);
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Returns the first INI alert of the model whose code list contains alertCode exactly
        /// (case-sensitive). Flattening the alert and code pairs keeps INI order, so the first
        /// alert that lists the code wins. No alerts for the model, no match, or an exception all
        /// give null.
        /// </summary>
        private static Alert GetErrorMessage(string alertCode, string printerModelName)
        {
            try
            {
                List<Alert> alertINI = GetAlertINI(printerModelName);
                if (alertINI == null)
                {
                    return null;
                }
                return (from e in (from alert in alertINI
                                   where alert.AlertCode.Count != 0
                                   from word in alert.AlertCode
                                   select new { alert, word })
                        where alertCode.Equals(e.word)
                        select e.alert).FirstOrDefault<Alert>();
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return null;
            }
        }

        /// <summary>
        /// Looks up the model by exact, case-sensitive name in
        /// PrinterUpdate.Instance.PrinterModeNames and uses the first match. A missing model and a
        /// model with an empty alert list both give null, so callers need only a null check.
        /// </summary>
        public static List<Alert> GetAlertINI(string modelName)
        {
            try
            {
                PrinterInforINI ini = (from x in PrinterUpdate.Instance.PrinterModeNames
                                       where x.Name.Equals(modelName)
                                       select x).FirstOrDefault<PrinterInforINI>();
                if ((ini == null) || (ini.AlertINI.Count == 0))
                {
                    return null;
                }
                return ini.AlertINI;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return null;
            }
        }

        /// <summary>
        /// Adds the printer to lstPrinters in one of two stages, after CheckAddressPrinter has
        /// classified its port; a failed classification returns false at once. Stage one matches
        /// the printer's driver names against each configured model's driver names and, on the
        /// first match, sets PrinterModelName and driverName. Stage two takes the first driver name
        /// that contains the vendor word and passes the network or USB probe, which sets the model
        /// name. The printer is added at most once, and true means it was added.
        /// </summary>
        public static bool CompareDriverName(ref List<PrinterSetting> lstPrinters, PrinterSetting printer, List<CurrentPrinter> LstCurrentPrinter, bool isShowLog = true)
        {
            try
            {
                List<string> lstDriverName = printer.lstDriverName;
                if (!CheckAddressPrinter(ref printer, isShowLog))
                {
                    return false;
                }
                for (int i = 0; i < LstCurrentPrinter.Count; i++)
                {
                    List<string> sysODriverName = LstCurrentPrinter[i].SysODriverName;
                    string sysOName = LstCurrentPrinter[i].SysOName;
                    if ((sysODriverName != null) && (sysODriverName.Count > 0) && ((lstDriverName != null) && (lstDriverName.Count > 0)))
                    {
                        foreach (string driverName in lstDriverName)
                        {
                            for (int j = 0; j < sysODriverName.Count; j++)
                            {
                                // The try around each pair keeps one bad entry, such as a null
                                // configured name that makes Contains throw, from ending the whole
                                // search.
                                try
                                {
                                    string configuredDriverName = sysODriverName[j];
                                    // Example: configured "ABC 1250 PCL6" and driver "ABC 1250"
                                    // match because the first contains the second. "abc 1250"
                                    // against the same name does not, because Contains is
                                    // case-sensitive and only CompareValue ignores case.
                                    if (CompareValue(configuredDriverName, driverName) || configuredDriverName.Contains(driverName) || driverName.Contains(configuredDriverName))
                                    {
                                        printer.PrinterModelName = sysOName;
                                        printer.driverName = driverName;
                                        if (isShowLog)
                                        {
                                            LogCtrl.WritelogInfo(string.Format(LogMessage.COMPARE_DRIVER_2, printer.nameOS, printer.driverName));
                                        }
                                        // Both stages return right after adding, so one call adds
                                        // the printer at most once.
                                        lstPrinters.Add(printer);
                                        return true;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    LogCtrl.WritelogError(exception);
                                }
                            }
                        }
                    }
                }
                if (isShowLog)
                {
                    LogCtrl.WritelogInfo(string.Format(LogMessage.COMPARE_DRIVER_3, printer.nameOS, printer.driverName));
                }
                foreach (string driverName in lstDriverName)
                {
                    // A driver name that lacks the fixed vendor word (searched in lower case) is
                    // skipped without probing the device.
                    if (driverName.Trim().ToLower().IndexOf("dell") <= -1)
                    {
                        if (isShowLog)
                        {
                            LogCtrl.WritelogInfo(string.Format(LogMessage.COMPARE_DRIVER_4, printer.nameOS, printer.driverName));
                        }
                        continue;
                    }
                    if (!CheckPrinterNetWorkOrUSBSupport(ref printer, isShowLog))
                    {
                        continue;
                    }
                    printer.driverName = driverName;
                    lstPrinters.Add(printer);
                    return true;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Unlike GetAlertINI, this trims and lower-cases both names before comparing, so " Model A
        /// " finds "model a". A null or empty name returns null without searching.
        /// </summary>
        public static PrinterInforINI GetInforPrinterFromINI(string name)
        {
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }
                return (from x in PrinterUpdate.Instance.PrinterModeNames
                        where x.Name.Trim().ToLower().Equals(name.Trim().ToLower())
                        select x).FirstOrDefault<PrinterInforINI>();
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return null;
            }
        }

        /// <summary>
        /// Chooses the probe by modeConnect as CheckAddressPrinter set it. "NetWork" queries the
        /// address from getPortAddress over SNMP and matches the sysOID; "USB" matches the USB port
        /// against the WMI device list. Any other mode, including "Other", gives false. Either
        /// probe sets PrinterModelName when it succeeds.
        /// </summary>
        private static bool CheckPrinterNetWorkOrUSBSupport(ref PrinterSetting printer, bool isShowLog = true)
        {
            string strTmp = string.Empty;
            try
            {
                getPortAddress(ref strTmp, printer);
                // Mode strings are compared exactly here, so only the literal values that
                // CheckAddressPrinter writes will match.
                if (printer.modeConnect == "NetWork")
                {
                    if (CheckConnectPrinterNetWork(ref printer, strTmp, isShowLog))
                    {
                        if (isShowLog)
                        {
                            LogCtrl.WritelogInfo(string.Format(LogMessage.CHECK_NETWORK_USB_1, printer.nameOS, printer.sysOID));
                        }
                        return true;
                    }
                    if (isShowLog)
                    {
                        LogCtrl.WritelogInfo(string.Format(LogMessage.CHECK_NETWORK_USB_2, printer.nameOS, printer.sysOID));
                    }
                    return false;
                }
                if (printer.modeConnect == "USB")
                {
                    if (CheckConnectPrinterUSB(ref printer, strTmp))
                    {
                        if (isShowLog)
                        {
                            LogCtrl.WritelogInfo(string.Format(LogMessage.CHECK_NETWORK_USB_3, printer.nameOS, printer.hardWareID));
                        }
                        return true;
                    }
                    if (isShowLog)
                    {
                        LogCtrl.WritelogInfo(string.Format(LogMessage.CHECK_NETWORK_USB_4, printer.nameOS, printer.hardWareID));
                    }
                    return false;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return false;
        }

        /// <summary>
        /// Classifies the port and fills the printer's address fields. A port name containing "USB"
        /// becomes USB with that name as its address; one containing "WSD" is resolved by a native
        /// lookup, falling back to the cache. Any other non-empty name is looked up under the
        /// registry path Constant.GET_POST_PRINTER_FROM_REGISTRY plus the port name. On .NET
        /// Framework 4 and later, the attribute is what lets the AccessViolationException catch
        /// receive that corrupted-state exception.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static bool CheckAddressPrinter(ref PrinterSetting printer, bool isShowLog = true)
        {
            try
            {
                string portName = printer.portName;
                string nameOS = printer.nameOS;
                string ipAddress = string.Empty;
                if (!string.IsNullOrEmpty(portName))
                {
                    // The USB test comes first, so a port name that contains both USB and WSD is
                    // treated as USB.
                    if (portName.IndexOf("USB") > -1)
                    {
                        printer.modeConnect = "USB";
                        // usbPortAddress keeps the whole port name, which CheckConnectPrinterUSB
                        // looks for inside each PNP device ID.
                        printer.usbPortAddress = portName;
                        return true;
                    }
                    if (portName.IndexOf("WSD") > -1)
                    {
                        printer.portName = portName;
                        printer.modeConnect = "NetWork";
                        bool ipResult = TELRORIX.Common.BRATEVEXNativeMethods.getIpAddress(portName, Constant.KEY_IPADDRESS, ipAddressWSD);
                        // On success the text is parsed into ipv4Address or ipv6Address and cached
                        // for this port. Text that does not parse as an IP leaves both fields
                        // unchanged, yet true is still returned.
                        if (ipResult)
                        {
                            ipAddress = ipAddressWSD.ToString();
                            CheckIpAddressPrinter(ipAddress, ref printer);
                            if (lstWSDAndIPPort.Count == 0)
                            {
                                lstWSDAndIPPort.Add(portName, ipAddress);
                            }
                            else if (lstWSDAndIPPort.ContainsKey(portName))
                            {
                                lstWSDAndIPPort[portName] = ipAddress;
                            }
                            else
                            {
                                lstWSDAndIPPort.Add(portName, ipAddress);
                            }
                            return true;
                        }
                        // When the native lookup fails, an address cached by an earlier call for
                        // the same port is reused. Without a cache entry the printer stays without
                        // an address and false is returned, logged with CHECK_ADDRESS_1 when the
                        // cache is empty and CHECK_ADDRESS_2 otherwise.
                        if (lstWSDAndIPPort.Count == 0)
                        {
                            if (isShowLog)
                            {
                                LogCtrl.WritelogError(nameOS + LogMessage.CHECK_ADDRESS_1 + portName);
                            }
                            return false;
                        }
                        if (lstWSDAndIPPort.ContainsKey(portName))
                        {
                            string cachedAddress = lstWSDAndIPPort[portName];
                            CheckIpAddressPrinter(cachedAddress, ref printer);
                            return true;
                        }
                        if (isShowLog)
                        {
                            LogCtrl.WritelogError(nameOS + LogMessage.CHECK_ADDRESS_2 + portName);
                        }
                        return false;
                    }
                    // modeConnect is set before the registry lookup; when the key is missing,
                    // control leaves the if and the last lines overwrite it with "Other".
                    printer.modeConnect = "NetWork";
                    RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constant.GET_POST_PRINTER_FROM_REGISTRY + portName, RegistryKeyPermissionCheck.Default, RegistryRights.QueryValues);
                    if (key != null)
                    {
                        string hostName = (string)key.GetValue("HostName", string.Empty, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
                        string storedAddress = (string)key.GetValue("IPAddress", string.Empty, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
                        // HostName wins when it is non-empty. For example, HostName "printer01" is
                        // replaced by the address that answered its ping, while an empty HostName
                        // uses the stored IPAddress text unchanged.
                        portName = !string.IsNullOrEmpty(hostName) ? hostName : storedAddress;
                        portName = GetIPAddressPrinterDHCP(portName);
                        CheckIpAddressPrinter(portName, ref printer);
                        return true;
                    }
                }
            }
            catch (AccessViolationException exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            // Reached when the port name is empty or the registry key is missing.
            printer.modeConnect = "Other";
            return false;
        }

        /// <summary>
        /// Turns a host name into an IP text by pinging it and taking the address of the reply.
        /// Text that already parses as an IP address, or that contains "USB", is returned
        /// unchanged. The input also comes back unchanged when the ping fails or throws, for
        /// example for a name that cannot be resolved. A null input makes Contains throw, so null
        /// is returned. Each host name costs one blocking ping.
        /// </summary>
        public static string GetIPAddressPrinterDHCP(string portName)
        {
            try
            {
                IPAddress address = null;
                if (IPAddress.TryParse(portName, out address))
                {
                    return portName;
                }
                if (portName.Contains("USB"))
                {
                    return portName;
                }
                string str = string.Empty;
                Ping ping = new Ping();
                PingReply reply = ping.Send(portName);
                if (reply.Status == IPStatus.Success)
                {
                    str = reply.Address.ToString();
                }
                else
                {
                    str = portName;
                }
                return str;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return portName;
            }
        }

        /// <summary>
        /// Stores portAddress in the UpdateFWInfomation field that fits its connection mode. USB
        /// mode takes it as-is; network mode parses it and chooses ipv4Address or ipv6Address by
        /// address family. Any other mode returns false. Text that is not an IP address makes
        /// IPAddress.Parse throw, which also gives false. Mode names are compared
        /// case-insensitively here, unlike CheckPrinterNetWorkOrUSBSupport.
        /// </summary>
        public static bool CheckPortAddressPrinter(string portAddress, ref UpdateFWInfomation printer)
        {
            try
            {
                if (CompareValue(printer.modeConnect, "USB"))
                {
                    printer.usbPortAddress = portAddress;
                    return true;
                }
                if (CompareValue(printer.modeConnect, "NetWork"))
                {
                    IPAddress address = IPAddress.Parse(portAddress);
                    switch (address.AddressFamily)
                    {
                        case AddressFamily.InterNetwork:
                            {
                                printer.ipv4Address = portAddress;
                                return true;
                            }
                        case AddressFamily.InterNetworkV6:
                            {
                                printer.ipv6Address = portAddress;
                                return true;
                            }
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Uses the same address-family split as CheckPortAddressPrinter, without checking the
        /// mode. An IPv4 text sets ipv4Address and an IPv6 text sets ipv6Address. A host name or
        /// null throws in Parse and returns false with both fields untouched. The other field is
        /// not cleared, so a printer can end up with both set, and getPortAddress then prefers
        /// IPv4.
        /// </summary>
        public static bool CheckIpAddressPrinter(string portAddress, ref PrinterSetting printer)
        {
            try
            {
                IPAddress address = IPAddress.Parse(portAddress);
                switch (address.AddressFamily)
                {
                    case AddressFamily.InterNetwork:
                        {
                            printer.ipv4Address = portAddress;
                            return true;
                        }
                    case AddressFamily.InterNetworkV6:
                        {
                            printer.ipv6Address = portAddress;
                            return true;
                        }
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Copies the printer's display fields into the view. A missing icon path falls back to the
        /// built-in printer icon, and a null isWarning to "Collapsed". The shown address is the USB
        /// port or IP from getPortAddress, else the raw port name; it stays unchanged when both are
        /// empty. Returns false only when something throws.
        /// </summary>
        public static bool CreatePrinterView(ref PrinterView printerView, PrinterSetting printerSetting)
        {
            try
            {
                if (string.IsNullOrEmpty(printerSetting.iconPath))
                {
                    printerView.m_iconPath = "pack://application:,,,/Image/ico_printer.png";
                }
                else
                {
                    printerView.m_iconPath = printerSetting.iconPath;
                }
                printerView.m_isWarning = printerSetting.isWarning ?? "Collapsed";
                printerView.m_iconError = GetIconError(printerSetting);
                printerView.m_name = printerSetting.nameOS;
                printerView.m_status = printerSetting.printerStatus;
                printerView.m_connect = printerSetting.modeConnect;
                string strTmp = string.Empty;
                if (getPortAddress(ref strTmp, printerSetting))
                {
                    printerView.m_ipAddress = strTmp;
                }
                else if (!string.IsNullOrEmpty(printerSetting.portName))
                {
                    printerView.m_ipAddress = printerSetting.portName;
                }
                printerView.m_printerModel = printerSetting.PrinterModelName;
                LogCtrl.WritelogInfo("PrinterUtil/CreatePrinterView/printerSetting.PrinterModelName: " + (printerSetting.PrinterModelName ?? string.Empty));
                printerView.m_printerDriver = printerSetting.driverName;
                printerView.m_printerPort = printerSetting.portName;
                printerView.m_lstNameOSIgnore = printerSetting.lstNameOSIgnore;
                printerView.m_deviceUniqueID = printerSetting.deviceUniqueID;
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Uses the red multi-alert icon unless every alert is a warning. Example: [warning,
        /// warning] gives alert1.png, while [warning, error], an empty list or a null list give the
        /// red icon.
        /// </summary>
        public static string GetIconError(PrinterSetting lstAlert)
        {
            string str = "pack://application:,,,/Image/ico_multiAlert_red.png";
            if (lstAlert.AlertDescription == null)
            {
                return str;
            }
            bool hasWarning = false;
            bool hasError = false;
            foreach (AlertCodeString alert in lstAlert.AlertDescription)
            {
                if (alert.IsWarning)
                {
                    hasWarning = true;
                    continue;
                }
                hasError = true;
            }
            if (hasWarning && !hasError)
            {
                str = "pack://application:,,,/Image/alert1.png";
            }
            return str;
        }

        /// <summary>
        /// Rebuilds lstPNPUSBprinterUtil from a WMI query of all Plug and Play devices. It keeps
        /// those whose PNPDeviceID contains "USB" and that report a HardwareID. The list is cleared
        /// first, so it holds only this call's devices. True means at least one device was kept; an
        /// exception gives false and leaves whatever was collected. Each device object is disposed
        /// in the loop and the searcher in finally.
        /// </summary>
        public static bool GetListPrinterUSB()
        {
            lstPNPUSBprinterUtil.Clear();
            bool flag = false;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"Select * From Win32_PnPEntity");
            try
            {
                string str = string.Empty;
                PNPUSB item;
                string[] propertyValue;
                foreach (ManagementObject pnpEntity in searcher.Get())
                {
                    item = new PNPUSB();
                    propertyValue = null;
                    if (pnpEntity.GetPropertyValue("PNPDeviceID") != null)
                    {
                        str = pnpEntity.GetPropertyValue("PNPDeviceID").ToString();
                        if (str.IndexOf("USB") > -1)
                        {
                            item.pnpDeviceID = str;
                            if (pnpEntity.GetPropertyValue("HardwareID") != null)
                            {
                                // When HardwareID is not a string array, the as cast yields null,
                                // and the device is still added with a null hardWareID.
                                propertyValue = pnpEntity.GetPropertyValue("HardwareID") as string[];
                                item.hardWareID = propertyValue;
                                lstPNPUSBprinterUtil.Add(item);
                                flag = true;
                            }
                        }
                    }
                    pnpEntity.Dispose();
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                flag = false;
            }
            finally
            {
                if (searcher != null)
                {
                    searcher.Dispose();
                }
            }
            return flag;
        }

        /// <summary>
        /// Queries the device over SNMP through GetPrinterInfor, then compares its sysOID exactly
        /// with each configured model's SysOid; the first equal entry sets PrinterModelName. No
        /// reply, an empty sysOID or no matching model give false. The reply result is also stored
        /// in the static isConnectPrinter.
        /// </summary>
        public static bool CheckConnectPrinterNetWork(ref PrinterSetting printer, string portName, bool isShowLog = true)
        {
            try
            {
                isConnectPrinter = GetPrinterInfor(ref printer, portName, isShowLog);
                if (isConnectPrinter)
                {
                    if (string.IsNullOrEmpty(printer.sysOID))
                    {
                        return false;
                    }
                    foreach (CurrentPrinter configuredModel in TELRORIX.Entity.AppSettings.CreateInstance().LstCurrentPrinter)
                    {
                        string sysOName = configuredModel.SysOName;
                        if (printer.sysOID.Equals(configuredModel.SysOid))
                        {
                            printer.PrinterModelName = sysOName;
                            return true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Finds the first WMI USB device whose PNPDeviceID contains the port name and copies its
        /// hardware IDs onto the printer. It then looks for a configured model whose
        /// SysOPNPHardwareID entry appears inside any of them. Hardware IDs are tried in WMI order
        /// and models in list order, and the first hit sets PrinterModelName.
        /// </summary>
        public static bool CheckConnectPrinterUSB(ref PrinterSetting printer, string portName)
        {
            try
            {
                List<PNPUSB> lstPNPUSBprinterUtil = PrinterUtil.lstPNPUSBprinterUtil;
                if (lstPNPUSBprinterUtil.Count == 0)
                {
                    return false;
                }
                // hardWareID is reset before the search, so a printer without a matching device
                // never keeps IDs from an earlier call.
                printer.hardWareID = null;
                if (lstPNPUSBprinterUtil.Count > 0)
                {
                    foreach (PNPUSB rusb in lstPNPUSBprinterUtil)
                    {
                        if (string.IsNullOrEmpty(rusb.pnpDeviceID) || (rusb.pnpDeviceID.IndexOf(portName) <= -1))
                        {
                            continue;
                        }
                        printer.hardWareID = rusb.hardWareID;
                        break;
                    }
                }
                if (printer.hardWareID != null)
                {
                    foreach (string str in printer.hardWareID)
                    {
                        foreach (CurrentPrinter configuredModel in TELRORIX.Entity.AppSettings.CreateInstance().LstCurrentPrinter)
                        {
                            List<string> sysOPNPHardwareID = configuredModel.SysOPNPHardwareID;
                            string sysOName = configuredModel.SysOName;
                            foreach (string configuredID in sysOPNPHardwareID)
                            {
                                // A device ID matches when it contains the configured ID,
                                // case-sensitively. For example, "USBPRINT\VendorModel7A1B"
                                // matches a configured "VendorModel".
                                if (str.Equals(configuredID) || str.StartsWith(configuredID) || (str.IndexOf(configuredID) > -1))
                                {
                                    printer.PrinterModelName = sysOName;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns a new list ordered by nameOS with the default string comparer; the input list is
        /// not reordered. A null or empty input gives an empty list, not null.
        /// </summary>
        public static List<PrinterSetting> SortByName(List<PrinterSetting> printerList)
        {
            List<PrinterSetting> list = new List<PrinterSetting>();
            try
            {
                if ((printerList != null) && (printerList.Count > 0))
                {
                    IOrderedEnumerable<PrinterSetting> collection = from m in printerList
                                                                    orderby m.nameOS
                                                                    select m;
                    list.AddRange(collection);
                }
            }
            catch (ArgumentNullException exception)
            {
                LogCtrl.WritelogError(exception);
                return printerList;
            }
            return list;
        }

        /// <summary>
        /// Fetches sysOID, sysDescr, sysName, sysLocation and hrDeviceDescr from the address in one
        /// native call. The community name is the one saved for this printer in the last-check
        /// records, or the application default when none is saved. Only a native result of 0 counts
        /// as a failure. Any other value fills the fields, although the log writes FALSE for values
        /// other than 1.
        /// </summary>
        public static bool GetPrinterInfor(ref PrinterSetting printer, string szIn_Address, bool isShowLog = true)
        {
            LastCheckInfor lastCheckInfor = new LastCheckInfor();
            // Only driverName and portName form the last-check key (see GetPrinterID), so the
            // modeConnect value given here plays no part in the lookup.
            GetLastCheck(new UpdateFWInfomation { driverName = printer.driverName, portName = printer.portName, modeConnect = printer.modelNumber }, ref lastCheckInfor);
            if (string.IsNullOrEmpty(lastCheckInfor.communityName))
            {
                lastCheckInfor.communityName = m_appSettings.CommunityName;
            }
            string szIn_Community = lastCheckInfor.communityName;
            int count = 0;
            int result = 0;
            // Each buffer holds up to 0xc1c (3100) characters, which the native call fills while
            // this thread waits.
            StringBuilder buf_szOut_sysOID = new StringBuilder(0xc1c);
            StringBuilder buf_szOut_sysDescr = new StringBuilder(0xc1c);
            StringBuilder buf_szOut_sysName = new StringBuilder(0xc1c);
            StringBuilder buf_szOut_sysLocation = new StringBuilder(0xc1c);
            StringBuilder buf_szOut_hrDeviceDescr = new StringBuilder(0xc1c);
            // The delegate captures result and the buffers, so the values written by the worker
            // thread are read here once it has ended.
            Thread thread = new Thread(delegate ()
            {
                result = TELRORIX.Common.BRATEVEXNativeMethods.Printer_GetInfo_From_Address(szIn_Address, szIn_Community, null, buf_szOut_sysOID, buf_szOut_sysDescr, buf_szOut_sysName, buf_szOut_sysLocation, buf_szOut_hrDeviceDescr, null);
            });
            thread.Name = "ThreadGetInfoFromAddress";
            thread.Start();
            do
            {
                // Checks every 200 ms. After the tenth check, about two seconds in, a
                // still-running call makes the method return false without touching the printer.
                Thread.Sleep(200);
                count++;
                if (thread.IsAlive && (count >= 10))
                {
                    if (isShowLog)
                    {
                        LogCtrl.WritelogInfo(LogMessage.GET_PRINTER_INFOR_1 + count.ToString());
                    }
                    return false;
                }
            } while (thread.IsAlive);
            string str = string.Empty;
            if (result == 1)
            {
                str = "TRUE";
            }
            else
            {
                str = "FALSE";
            }
            if (isShowLog)
            {
                LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFOR_2, new object[] { printer.nameOS, szIn_Address, szIn_Community, str }));
            }
            if (result == 0)
            {
                return false;
            }
            // sysOID is stored untrimmed and later compared exactly with the configured SysOid
            // values; the other fields are trimmed.
            printer.sysOID = buf_szOut_sysOID.ToString();
            printer.sysDescr = buf_szOut_sysDescr.ToString().Trim();
            printer.sysName = buf_szOut_sysName.ToString().Trim();
            printer.sysLocation = buf_szOut_sysLocation.ToString().Trim();
            printer.hrDeviceDescr = buf_szOut_hrDeviceDescr.ToString().Trim();
            if (isShowLog)
            {
                LogCtrl.WritelogInfo(string.Format(LogMessage.GET_PRINTER_INFOR_3, new object[] { printer.nameOS, printer.sysOID, printer.sysDescr, printer.sysName, printer.sysLocation, printer.hrDeviceDescr }));
            }
            return true;
        }

        /// <summary>
        /// Writes every public property of the printer to the info log as "Name: value" between
        /// start and end markers, showing null as "(null)". Fields are not included, only
        /// properties. A getter that throws ends the listing and returns false.
        /// </summary>
        public static bool LogAllPropertyOfPrinter(PrinterSetting defaultPrinter)
        {
            try
            {
                LogCtrl.WritelogInfo(LogMessage.LOG_ALL_PROPERTIES_1);
                LogCtrl.WritelogInfo(LogMessage.LOG_ALL_PROPERTIES_2 + defaultPrinter.nameOS);
                PropertyInfo[] properties = null;
                if (properties == null)
                {
                    properties = defaultPrinter.GetType().GetProperties();
                }
                foreach (PropertyInfo property in properties)
                {
                    object value = property.GetValue(defaultPrinter, null) ?? "(null)";
                    LogCtrl.WritelogInfo(property.Name + ": " + value.ToString());
                }
                LogCtrl.WritelogInfo(LogMessage.LOG_ALL_PROPERTIES_3);
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Reads one OID value into a 0xc1c-byte buffer and decodes the returned count of bytes
        /// with Encoding.Default, the system ANSI code page on .NET Framework. A native result
        /// other than 1, or a count of zero, gives an empty string. Only
        /// ArgumentOutOfRangeException is caught, so other exceptions reach the caller.
        /// </summary>
        public static string GetMIBWithIPAddress(string ipAddressDefaultPrinter, string communityName, string inputOID)
        {
            try
            {
                string str = "";
                byte[] bytes = new byte[0xc1c];
                int count = 0;
                int result = TELRORIX.Common.BRATEVEXNativeMethods.Printer_GetMib_From_Address(ipAddressDefaultPrinter, communityName, inputOID, bytes, ref count);
                if ((result == 1) && (count > 0))
                {
                    str = Encoding.Default.GetString(bytes, 0, count);
                    if (str != null)
                    {
                        return str;
                    }
                }
            }
            catch (ArgumentOutOfRangeException exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return string.Empty;
        }

        public static List<ListOID> GetNextMIBWithIPAddress(string ipAddressDefaultPrinter, string communityName, string inputOID)
        {
            try
            {
                List<ListOID> list = new List<ListOID>();
                StringBuilder buf_szOut_oid = new StringBuilder(0xc1c);
                byte[] buf_szOut_snmpValue = new byte[0xc1c];
                int buf_szOut_snmpValue_len = 0;
                while (true)
                {
                    ListOID item = new ListOID();
                    int result = TELRORIX.Common.BRATEVEXNativeMethods.Printer_GetNextMib_From_Address(ipAddressDefaultPrinter, communityName, inputOID, buf_szOut_oid, buf_szOut_snmpValue, ref buf_szOut_snmpValue_len);
                    inputOID = buf_szOut_oid.ToString();
                    if (result <= 0)
                    {
                        break;
                    }
                    item.oid = inputOID;
                    // Both buffers are reused on every call; buf_szOut_snmpValue_len gives how
                    // many bytes of the byte buffer belong to this value.
                    string snmpValue = Encoding.Default.GetString(buf_szOut_snmpValue, 0, buf_szOut_snmpValue_len);
                    item.value = snmpValue;
                    item.index = inputOID.Substring(inputOID.LastIndexOf(".") + 1);
                    list.Add(item);
                }
                return list;
            }
            catch (ArgumentOutOfRangeException exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return new List<ListOID>();
        }

        /// <summary>
        /// Reads hexString as bits from the left: bit 0 is the top bit of the first hex digit and
        /// bit 4 the top bit of the second. Example: "A0" with bitPosition 2 takes digit 'A' (1010)
        /// and mask 8&gt;&gt;2 = 2 (0010); since 10 &amp; 2 is non-zero, the result is true.
        /// bitPosition 8 lies beyond two digits and gives false. A non-hex character makes
        /// int.Parse throw to the caller.
        /// </summary>
        public static bool IsBitOn(string hexString, int bitPosition)
        {
            int digitIndex = bitPosition / 4;
            int bitInDigit = bitPosition % 4;
            if (digitIndex >= hexString.Length)
            {
                return false;
            }
            int digitValue = int.Parse(hexString.Substring(digitIndex, 1), NumberStyles.HexNumber);
            return ((digitValue & (8 >> bitInDigit)) != 0);
        }

        /// <summary>
        /// Returns the address to contact. In USB mode (case-insensitive) that is the USB port
        /// address, even when it is empty; otherwise the IPv4 address, then the IPv6 address. False
        /// means no network address is known, and strTmp is left unchanged.
        /// </summary>
        public static bool getPortAddress(ref string strTmp, PrinterSetting printer)
        {
            if (CompareValue(printer.modeConnect, "USB"))
            {
                strTmp = printer.usbPortAddress;
                return true;
            }
            if (!string.IsNullOrEmpty(printer.ipv4Address))
            {
                strTmp = printer.ipv4Address;
                return true;
            }
            if (!string.IsNullOrEmpty(printer.ipv6Address))
            {
                strTmp = printer.ipv6Address;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares two values for equality after trimming and lower-casing them with the current
        /// culture. A null or empty value on either side is never equal, not even to another empty
        /// value. Example: " USB " equals "usb".
        /// </summary>
        public static bool CompareValue(string valueFirst, string valueLast)
        {
            if (!string.IsNullOrEmpty(valueFirst) && !string.IsNullOrEmpty(valueLast))
            {
                valueFirst = valueFirst.Trim().ToLower();
                valueLast = valueLast.Trim().ToLower();
                return valueFirst.Equals(valueLast);
            }
            return false;
        }

        /// <summary>
        /// Returns true once durationTime seconds have passed since timeShow. Example: timeShow
        /// 10:00:00 with durationTime "60" gives false at 10:00:30 (30 s minus 60 s is negative)
        /// and true from 10:01:00 on. Both strings are parsed with the current culture, and text
        /// that does not parse makes Convert throw to the caller.
        /// </summary>
        public static bool CheckDurationTime(string timeShow, string durationTime)
        {
            DateTime now = DateTime.Now;
            DateTime shownTime = Convert.ToDateTime(timeShow);
            double totalSeconds = Convert.ToDouble(durationTime);
            TimeSpan duration = TimeSpan.FromSeconds(totalSeconds);
            TimeSpan timePastDuration = now.Subtract(shownTime) - duration;
            if (timePastDuration.TotalSeconds < 0.0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the listed printer whose OS name and address both match, after turning both
        /// addresses into IP text with GetIPAddressPrinterDHCP, and writes the resolved address
        /// back. With callFromDefault it also saves the printer as the user's default and sets
        /// m_defaultPrinterPort. An empty address never matches, and no match returns a new empty
        /// PrinterSetting rather than null.
        /// </summary>
        public static PrinterSetting GetPrinterUtilWithNameAndIP(string ipAddressDefaultPrinter, string printerName, bool callFromDefault)
        {
            PrinterSetting setting = new PrinterSetting();
            foreach (PrinterSetting printer in m_printerListUtil)
            {
                if (!string.IsNullOrEmpty(ipAddressDefaultPrinter))
                {
                    string portAddress = string.Empty;
                    getPortAddress(ref portAddress, printer);
                    // ipAddressDefaultPrinter is replaced by its resolved form; once it is an IP
                    // text, later passes return it unchanged. Each listed printer's own address is
                    // resolved too, which can mean one ping per printer.
                    ipAddressDefaultPrinter = GetIPAddressPrinterDHCP(ipAddressDefaultPrinter);
                    portAddress = GetIPAddressPrinterDHCP(portAddress);
                    if (CompareValue(printer.nameOS, printerName) && CompareValue(portAddress, ipAddressDefaultPrinter))
                    {
                        // The resolved address goes into ipv6Address when ipv4Address is empty,
                        // and into ipv4Address otherwise.
                        if (string.IsNullOrEmpty(printer.ipv4Address))
                        {
                            printer.ipv6Address = ipAddressDefaultPrinter;
                        }
                        else
                        {
                            printer.ipv4Address = ipAddressDefaultPrinter;
                        }
                        if (callFromDefault)
                        {
                            SavePrinterDefault(printer);
                            m_defaultPrinterPort = ipAddressDefaultPrinter;
                        }
                        setting = printer;
                        break;
                    }
                }
            }
            return setting;
        }

        /// <summary>
        /// Saves the printer's address from getPortAddress and its OS name as the user's default,
        /// then writes the user settings file. A printer without a known address saves an empty
        /// port.
        /// </summary>
        public static void SavePrinterDefault(PrinterSetting newPrinter)
        {
            try
            {
                string strTmp = string.Empty;
                getPortAddress(ref strTmp, newPrinter);
                UserSettings.Instance.CurrentDefaultPrinterPort = strTmp;
                UserSettings.Instance.CurrentDefaultPrinterName = (newPrinter.nameOS == null) ? string.Empty : newPrinter.nameOS;
                UserSettings.SaveXMLFile(false);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Returns true when the saved default name and port are both non-empty and equal (trimmed,
        /// case-insensitive) to the printer's OS name and getPortAddress result. The port is
        /// compared as stored, without the ping-based resolution that GetPrinterUtilWithNameAndIP
        /// applies.
        /// </summary>
        public static bool CheckPrinterIsDefaultWithName(PrinterSetting printer)
        {
            string currentDefaultPrinterName = UserSettings.Instance.CurrentDefaultPrinterName;
            string currentDefaultPrinterPort = UserSettings.Instance.CurrentDefaultPrinterPort;
            string strTmp = string.Empty;
            if (string.IsNullOrEmpty(currentDefaultPrinterName) || string.IsNullOrEmpty(currentDefaultPrinterPort))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(currentDefaultPrinterPort))
            {
                getPortAddress(ref strTmp, printer);
            }
            if (CompareValue(printer.nameOS, currentDefaultPrinterName) && CompareValue(strTmp, currentDefaultPrinterPort))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the name exactly and case-sensitively against m_printerListUtil. No match, or an
        /// empty name, returns a new PrinterSetting, so callers must check its fields rather than
        /// test for null.
        /// </summary>
        public static PrinterSetting GetPrinterUtilWithName(string printerName)
        {
            PrinterSetting setting = new PrinterSetting();
            foreach (PrinterSetting printer in m_printerListUtil)
            {
                if (!string.IsNullOrEmpty(printerName) && printerName.Equals(printer.nameOS))
                {
                    setting = printer;
                    break;
                }
            }
            return setting;
        }

        /// <summary>
        /// Sets printer.iconPath, after isWarning. Windows Server 2003 versions always get the
        /// built-in icon. Windows 7, Vista, Server 2008 and 2008 R2 try the icon registered for the
        /// printer through FuncDiscovery, and every other OS value goes to GetIconWin8. When that
        /// step fails, Windows 7 and the other-OS branch fall back to a saved PNG named after the
        /// model; Vista and Server 2008 only make sure the path is not empty.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public static void GetRealIconPrinter(PrinterSetting printer)
        {
            // This runs before the try, so an exception here goes to the caller and skips the icon
            // lookup entirely.
            GetIconWarning(ref printer);
            try
            {
                OS_SYSTEM nameOS = VersionWindow.NameOS;
                LogCtrl.WritelogInfo(LogMessage.GET_REAL_ICON_1 + nameOS.ToString());
                if (nameOS.Equals(OS_SYSTEM.WINDOWS_SERVER_2003) || nameOS.Equals(OS_SYSTEM.WINDOWS_SERVER_2003_R2))
                {
                    printer.iconPath = "pack://application:,,,/Image/ico_printer.png";
                }
                else if (!nameOS.Equals(OS_SYSTEM.WINDOWS_7) && !nameOS.Equals(OS_SYSTEM.WINDOWS_VISTA) && !nameOS.Equals(OS_SYSTEM.WINDOWS_SERVER_2008) && !nameOS.Equals(OS_SYSTEM.WINDOWS_SERVER_2008_R2))
                {
                    BRATEVEXUtility.CreateFolderTemp(folderIconWin8);
                    BRATEVEXUtility.CreateFolderTemp(folderIconWin8Temp);
                    // The saved-PNG fallback runs only when GetIconWin8 found nothing and the
                    // printer has no custom icon yet.
                    if (!GetIconWin8(printer) && (string.IsNullOrEmpty(printer.iconPath) || (printer.iconPath == "pack://application:,,,/Image/ico_printer.png")))
                    {
                        GetRealIconFromFolderSave(ref printer, folderIconWin8);
                    }
                }
                else
                {
                    BRATEVEXUtility.CreateFolderTemp(folderIconWin7);
                    if (!FuncDiscovery(printer))
                    {
                        if (nameOS.Equals(OS_SYSTEM.WINDOWS_7))
                        {
                            if (string.IsNullOrEmpty(printer.iconPath) || (printer.iconPath == "pack://application:,,,/Image/ico_printer.png"))
                            {
                                GetRealIconFromFolderSave(ref printer, folderIconWin7);
                            }
                        }
                        else if (string.IsNullOrEmpty(printer.iconPath))
                        {
                            printer.iconPath = "pack://application:,,,/Image/ico_printer.png";
                        }
                    }
                }
            }
            catch (AccessViolationException exception)
            {
                LogCtrl.WritelogError(exception);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            finally
            {
                // Whatever happened above, the printer leaves with a non-empty icon path.
                if (string.IsNullOrEmpty(printer.iconPath))
                {
                    printer.iconPath = "pack://application:,,,/Image/ico_printer.png";
                }
            }
        }

        /// <summary>
        /// Looks in Win8IconTemp for a PNG named exactly "&lt;nameOS&gt;.png" (case-sensitive).
        /// When found, copies it to Win8Icon as "&lt;model&gt;.png" and points iconPath at the
        /// copy, or at the temp file if the copy fails; either way the result is true. Example:
        /// nameOS "Office Printer" with model "M1 " looks for "Office Printer.png" and copies it to
        /// "M1.png". A null PrinterModelName throws and gives false.
        /// </summary>
        private static bool GetIconWin8(PrinterSetting printer)
        {
            try
            {
                if (string.IsNullOrEmpty(printer.nameOS))
                {
                    return false;
                }
                string modelFileName = printer.PrinterModelName.Trim() + ".png";
                string cachedFileName = printer.nameOS + ".png";
                foreach (FileData data in FastDirectoryEnumerator.GetFiles(folderIconWin8Temp, "*.png", SearchOption.TopDirectoryOnly).ToList<FileData>())
                {
                    if (data.Name.Equals(cachedFileName))
                    {
                        printer.iconPath = data.Path;
                        string destFileName = Path.Combine(folderIconWin8, modelFileName);
                        if (BRATEVEXUtility.CopyFile(data.Path, destFileName))
                        {
                            printer.iconPath = destFileName;
                            return true;
                        }
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Finds the icon that Windows registers for the printer through the native getIconPath and
        /// saves a 160x160 PNG of it to Win7Icon through SaveIcon. When getIconPath fails, the
        /// result is true only if the printer already has a custom icon path. Any other failure
        /// gives false.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private static bool FuncDiscovery(PrinterSetting printer)
        {
            try
            {
                Bitmap realIcon = null;
                string printerName = printer.nameOS;
                string iconLocation = string.Empty;
                bool ok = BRATEVEXNativeMethods.getIconPath(printerName, Constant.KEY_ICONPATH, iconPath);
                LogCtrl.WritelogInfo(LogMessage.FUNC_DISCOVERY_1 + ok.ToString());
                LogCtrl.WritelogInfo(LogMessage.FUNC_DISCOVERY_2 + iconLocation);
                if (ok)
                {
                    Bitmap extractedIcon;
                    iconLocation = iconPath.ToString();
                    // A location without ".dll" is treated as an image file and scaled directly; a
                    // DLL location must have the form "file,index".
                    if (iconLocation.IndexOf(".dll") == -1)
                    {
                        realIcon = ResizeImage(iconLocation);
                        if (realIcon != null)
                        {
                            return SaveIcon(ref realIcon, printer, folderIconWin7);
                        }
                    }
                    else
                    {
                        string[] strArray = new string[0];
                        // Example: "printers.dll,5" splits into "printers.dll" and "5". A location
                        // with no comma, or with more than one comma, fails the length test and
                        // returns false.
                        if (iconLocation.Contains(","))
                        {
                            strArray = iconLocation.Split(new char[] { ',' });
                        }
                        if (strArray.Length == 2)
                        {
                            extractedIcon = ExtractImage(strArray[0], strArray[1]);
                            if (extractedIcon != null)
                            {
                                realIcon = ResizeImageWithSize(extractedIcon, 160, 160);
                            }
                            if (realIcon != null)
                            {
                                return SaveIcon(ref realIcon, printer, folderIconWin7);
                            }
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(printer.iconPath) && !printer.iconPath.Equals("pack://application:,,,/Image/ico_printer.png"))
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Converts the index text with Convert.ToInt32, takes that icon from the file with
        /// IconExtractor, splits it into its frames and returns the widest frame as a Bitmap.
        /// Example: frames 16, 32, 48 and 256 wide give the 256 frame; among equal widths the first
        /// wins. A non-numeric index, a missing file or an icon without frames throws and gives
        /// null.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private static Bitmap ExtractImage(string file, string number)
        {
            try
            {
                Icon bigIcon = null;
                int iconIndex = Convert.ToInt32(number);
                using (IconExtractor extractor = new IconExtractor(file))
                {
                    bigIcon = extractor.CreateIcon(iconIndex);
                }
                List<Icon> icons = IconExtractor.SplitIcon(bigIcon);
                var widths = from x in icons
                             select x.Width;
                int maxWidth = Enumerable.Concat(widths, new int[0]).Max();
                LogCtrl.WritelogInfo(LogMessage.EXTRACT_IMAGE + maxWidth);
                bigIcon = icons.Where<Icon>(x => x.Width == maxWidth).FirstOrDefault();
                return Bitmap.FromHicon(bigIcon.Handle);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return null;
            }
        }

        /// <summary>
        /// Stores the icon as "&lt;model&gt;.png" in folderIcon and points iconPath at it. An
        /// existing file of that name is reused without writing, and a missing model name returns
        /// false. The finally block disposes realIcon on every path, so callers must not use it
        /// after the call.
        /// </summary>
        private static bool SaveIcon(ref Bitmap realIcon, PrinterSetting printer, string folderIcon)
        {
            try
            {
                if (string.IsNullOrEmpty(printer.PrinterModelName))
                {
                    return false;
                }
                string iconFile = Path.Combine(folderIcon, printer.PrinterModelName + ".png");
                if (!string.IsNullOrEmpty(iconFile) && File.Exists(iconFile))
                {
                    printer.iconPath = iconFile;
                    return true;
                }
                if (realIcon != null)
                {
                    // The PNG is written from one more copy of iconCopy. The inner catches keep a
                    // path or encoder failure from reaching the outer catch, so the method then
                    // falls through to false.
                    using (Bitmap iconCopy = new Bitmap(realIcon))
                    {
                        if (!BRATEVEXUtility.CheckDiskSpace(iconFile, BmpToBytes_MemStream(realIcon).Length.ToString()))
                        {
                            try
                            {
                                Bitmap bitmap = new Bitmap(iconCopy);
                                iconCopy.Dispose();
                                bitmap.Save(iconFile, ImageFormat.Png);
                                bitmap.Dispose();
                                bitmap = null;
                                printer.iconPath = iconFile;
                                return true;
                            }
                            catch (ArgumentNullException exception)
                            {
                                LogCtrl.WritelogError(exception);
                            }
                            catch (ExternalException exception)
                            {
                                LogCtrl.WritelogError(exception);
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            finally
            {
                if (realIcon != null)
                {
                    realIcon.Dispose();
                }
            }
        }

        /// <summary>
        /// Looks in folder for a PNG whose name equals "&lt;model&gt;.png" after trimming and
        /// lower-casing both sides, and uses it as the icon path. iconPath is always set: no model
        /// name, no folder or no match give the built-in icon with true, and an exception gives the
        /// built-in icon with false.
        /// </summary>
        private static bool GetRealIconFromFolderSave(ref PrinterSetting printer, string folder)
        {
            try
            {
                if (string.IsNullOrEmpty(printer.PrinterModelName) || string.IsNullOrEmpty(folder))
                {
                    printer.iconPath = "pack://application:,,,/Image/ico_printer.png";
                    return true;
                }
                List<FileData> list = FastDirectoryEnumerator.GetFiles(folder, "*.png", SearchOption.TopDirectoryOnly).ToList<FileData>();
                string str = printer.PrinterModelName.ToLower().Trim() + ".png";
                foreach (FileData data in list)
                {
                    if (data.Name.ToLower().Trim().Equals(str))
                    {
                        printer.iconPath = data.Path;
                        return true;
                    }
                }
                printer.iconPath = "pack://application:,,,/Image/ico_printer.png";
                return true;
            }
            catch (Exception exception)
            {
                printer.iconPath = "pack://application:,,,/Image/ico_printer.png";
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Encodes the bitmap as BMP in memory and disposes it, so the caller's bitmap cannot be
        /// used afterwards. GetBuffer returns the stream's whole internal array, which can be
        /// longer than the encoded data because MemoryStream grows its buffer in steps.
        /// </summary>
        public static byte[] BmpToBytes_MemStream(Bitmap bmp)
        {
            MemoryStream stream = new MemoryStream();
            bmp.Save(stream, ImageFormat.Bmp);
            byte[] buffer = stream.GetBuffer();
            bmp.Dispose();
            stream.Close();
            return buffer;
        }

        /// <summary>
        /// Loads the image file and draws it stretched onto a new 160x160 (0xa0) bitmap without
        /// keeping the aspect ratio; a 320x160 source is squeezed to half its width. The loaded
        /// image is disposed, the new bitmap belongs to the caller, and a file that cannot be
        /// loaded gives null.
        /// </summary>
        public static Bitmap ResizeImage(string inputPath)
        {
            try
            {
                Bitmap image = new Bitmap(0xa0, 0xa0);
                Image sourceImage = Image.FromFile(inputPath);
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.DrawImage(sourceImage, 0, 0, 0xa0, 0xa0);
                }
                sourceImage.Dispose();
                return image;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return null;
            }
        }

        /// <summary>
        /// Draws bitmap stretched to width by height with bicubic interpolation onto a new bitmap
        /// and leaves the source undisposed. If drawing throws, the blank new bitmap is still
        /// returned, so a null check cannot detect the failure.
        /// </summary>
        public static Bitmap ResizeImageWithSize(Bitmap bitmap, int width = 160, int height = 160)
        {
            var destRect = new Bitmap(width, height);

            try
            {
                using (var graphics = Graphics.FromImage(destRect))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(bitmap, 0, 0, width, height);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            return destRect;
        }

        /// <summary>
        /// Sets isWarning to "Visible" when printerStatus equals the localized text of one of the
        /// nine IDs listed (IDS_W_LOWPAPER through IDS_E_DOWN), or when deviceStatus equals
        /// UpdatePSM.Error (3) or Pause (5). Otherwise it is "Collapsed". Status texts are compared
        /// exactly with the current localized strings. An empty status always gives "Collapsed",
        /// whatever deviceStatus holds.
        /// </summary>
        public static void GetIconWarning(ref PrinterSetting printer)
        {
            if (!string.IsNullOrEmpty(printer.printerStatus))
            {
                if ((((((printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_W_LOWPAPER)) || (printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_W_LOWTONER))) || ((printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_SVCREQ)) || (printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_NOPAPER)))) || (((printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_NOTONER)) || (printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_COVEROPEN))) || (printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_JAMMED)))) || ((printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_OFFLINE)) || (printer.printerStatus == TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_DOWN)))) || ((printer.deviceStatus == (int)UpdatePSM.Error) || (printer.deviceStatus == (int)UpdatePSM.Pause)))
                {
                    printer.isWarning = "Visible";
                }
                else
                {
                    printer.isWarning = "Collapsed";
                }

            }
            else
            {
                printer.isWarning = "Collapsed";
            }
        }

        /// <summary>
        /// Resets the printer to an offline state. Model, firmware, location and service tag become
        /// the localized unknown text, deviceStatus becomes 0, printerStatus becomes the localized
        /// offline text, and the toner, tray and alert lists become new empty lists.
        /// </summary>
        public static void ResetPropertyPrinter(ref PrinterSetting printer)
        {
            printer.modelNumber = m_unknowStr;
            printer.firmwareVerison = m_unknowStr;
            printer.sysLocation = m_unknowStr;
            printer.serviceTag = m_unknowStr;
            printer.deviceStatus = 0;
            printer.printerStatus = TELRORIX.Common.LocalizeHelper.Content(LocalizeID.IDS_E_OFFLINE);
            printer.TonerStatus = new List<TonerStatus>();
            printer.TrayStatus = new List<TrayStatus>();
            printer.AlertDescription = new List<AlertCodeString>();
        }

        /// <summary>
        /// Copies the value of each walked OID into a new list, in walk order; a null listOID
        /// throws to the caller.
        /// </summary>
        public static List<string> SetListAlertDescription(List<ListOID> listOID)
        {
            List<string> list = new List<string>();
            if (listOID.Count > 0)
            {
                foreach (ListOID eoid in listOID)
                {
                    string str = string.Empty;
                    str = eoid.value;
                    list.Add(str);
                }
            }
            return list;
        }

        /// <summary>
        /// Encodes strText with the source encoding, converts the bytes to the destination encoding
        /// and decodes them. Encoding.GetEncoding throws for an unknown name, and characters an
        /// encoding cannot represent come back as replacement characters under the default
        /// fallbacks.
        /// </summary>
        public static string StringEncodingConvert(string strText, string strSrcEncoding, string strDestEncoding)
        {
            Encoding srcEncoding = Encoding.GetEncoding(strSrcEncoding);
            Encoding destEncoding = Encoding.GetEncoding(strDestEncoding);
            byte[] bytes = srcEncoding.GetBytes(strText);
            byte[] buffer = Encoding.Convert(srcEncoding, destEncoding, bytes);
            return destEncoding.GetString(buffer);
        }

        /// <summary>
        /// Maps the number text to a name through the parallel lists Constant.lstIANA and
        /// Constant.lstIANAContent, which must stay index-aligned. The first equal entry (trimmed,
        /// case-insensitive) wins. Null, empty or unknown input gives "UTF-8".
        /// </summary>
        public static string ConvertMIBNumberToString(string mibNum)
        {
            string str = "UTF-8";
            if (string.IsNullOrEmpty(mibNum))
            {
                return str;
            }
            for (int i = 0; i < Constant.lstIANA.Count; i++)
            {
                if (CompareValue(mibNum, Constant.lstIANA[i].ToString()))
                {
                    str = Constant.lstIANAContent[i];
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// Copies this printer's last-check record into lastCheckInfor, matched by PrinterID
        /// (portName, separator, driverName). Each field is trimmed, and null or empty fields
        /// become empty strings. No records or no match return false and leave lastCheckInfor as it
        /// was, so callers keep their own defaults, such as the application community name.
        /// </summary>
        public static bool GetLastCheck(UpdateFWInfomation printer, ref LastCheckInfor lastCheckInfor)
        {
            try
            {
                if (LastCheck.LastCheck.Count <= 0)
                {
                    return false;
                }
                int count = LastCheck.LastCheck.Count;
                string strTmp = string.Empty;
                // If driverName or portName is empty, GetPrinterID does not touch strTmp, and the
                // lookup runs with its initial value.
                GetPrinterID(ref strTmp, printer);
                for (int i = 0; i < count; i++)
                {
                    if (LastCheck.LastCheck[i].PrinterID.Equals(strTmp))
                    {
                        lastCheckInfor.updateDate = !string.IsNullOrEmpty(LastCheck.LastCheck[i].Date) ? LastCheck.LastCheck[i].Date.Trim() : string.Empty;
                        lastCheckInfor.isChecked = !string.IsNullOrEmpty(LastCheck.LastCheck[i].NeedUpdate) ? LastCheck.LastCheck[i].NeedUpdate.Trim() : string.Empty;
                        lastCheckInfor.communityName = !string.IsNullOrEmpty(LastCheck.LastCheck[i].CommunityName) ? LastCheck.LastCheck[i].CommunityName.Trim() : string.Empty;
                        lastCheckInfor.latestServerFWversionName = !string.IsNullOrEmpty(LastCheck.LastCheck[i].LatestServerFWversionName) ? LastCheck.LastCheck[i].LatestServerFWversionName.Trim() : string.Empty;
                        lastCheckInfor.latestServerFWversion = !string.IsNullOrEmpty(LastCheck.LastCheck[i].LatestServerFWversion) ? LastCheck.LastCheck[i].LatestServerFWversion.Trim() : string.Empty;
                        return true;
                    }
                }
            }
            catch (ArgumentNullException exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Builds the last-check key by joining portName, Constant.SEPERATE_PRINTER_ID and
        /// driverName. Both parts must be non-empty; otherwise printerID stays unchanged and false
        /// is returned. The PrinterSetting overload below builds the same key, so a record written
        /// through one type is found through the other.
        /// </summary>
        public static bool GetPrinterID(ref string printerID, UpdateFWInfomation printer)
        {
            if (!string.IsNullOrEmpty(printer.driverName) && !string.IsNullOrEmpty(printer.portName))
            {
                printerID = printer.portName + Constant.SEPERATE_PRINTER_ID + printer.driverName;
                return true;
            }
            return false;
        }
        public static bool GetPrinterID(ref string printerID, PrinterSetting printer)
        {
            if (!string.IsNullOrEmpty(printer.driverName) && !string.IsNullOrEmpty(printer.portName))
            {
                printerID = printer.portName + Constant.SEPERATE_PRINTER_ID + printer.driverName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Changes one field of this printer's last-check record in memory, creating the record if
        /// needed, then writes all records through Firmware.WriteLastCheckIni. A null printer, a
        /// printer without driver or port name, or a failed write returns false. The in-memory
        /// change stays even when the write fails.
        /// </summary>
        public static bool SetLastCheck(UpdateFWInfomation printer, LASTCHECK type, string value)
        {
            try
            {
                if ((LastCheck == null) || (printer == null))
                {
                    return false;
                }
                string strTmp = string.Empty;
                GetPrinterID(ref strTmp, printer);
                if (string.IsNullOrEmpty(strTmp))
                {
                    return false;
                }
                SaveUserLastCheck(strTmp, type, value);
                if (!Firmware.WriteLastCheckIni())
                {
                    LogCtrl.WritelogError(LogMessage.SET_LAST_CHECK);
                    return false;
                }
                return true;
            }
            catch (ArgumentNullException exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Finds the record with this PrinterID (first exact match) and sets the field that type
        /// selects. When no record exists, appends a new one with only the ID and that field set. A
        /// type outside the five cases still counts as found, or adds a record that holds only the
        /// ID.
        /// </summary>
        private static void SaveUserLastCheck(string printerID, LASTCHECK type, string value)
        {
            try
            {
                bool flag = false;
                foreach (LastCheckINI ini in LastCheck.LastCheck)
                {
                    if (ini.PrinterID.Equals(printerID))
                    {
                        switch (type)
                        {
                            case LASTCHECK.COMMUNITY:
                                {
                                    ini.CommunityName = value;
                                    break;
                                }
                            case LASTCHECK.DATE:
                                {
                                    ini.Date = value;
                                    break;
                                }
                            case LASTCHECK.NEED_UPDATE:
                                {
                                    ini.NeedUpdate = value;
                                    break;
                                }
                            case LASTCHECK.FW_VERSION_NAME:
                                {
                                    ini.LatestServerFWversionName = value;
                                    break;
                                }
                            case LASTCHECK.FW_VERSION:
                                {
                                    ini.LatestServerFWversion = value;
                                    break;
                                }
                        }
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    LastCheckINI item = new LastCheckINI();
                    item.PrinterID = printerID;
                    switch (type)
                    {
                        case LASTCHECK.COMMUNITY:
                            {
                                item.CommunityName = value;
                                break;
                            }
                        case LASTCHECK.DATE:
                            {
                                item.Date = value;
                                break;
                            }
                        case LASTCHECK.NEED_UPDATE:
                            {
                                item.NeedUpdate = value;
                                break;
                            }
                        case LASTCHECK.FW_VERSION_NAME:
                            {
                                item.LatestServerFWversionName = value;
                                break;
                            }
                        case LASTCHECK.FW_VERSION:
                            {
                                item.LatestServerFWversion = value;
                                break;
                            }
                    }
                    LastCheck.LastCheck.Add(item);
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Finds the update record whose DriverName plus PortName equals that of infor. CurrentUser
        /// is not part of this key, unlike in UpdateInforPrinter, so a record of any user matches.
        /// A record that is not flagged IsUpdating, or no record at all, gives false.
        /// </summary>
        public static bool CheckPrinterIsUpdate(UpdateFwINI infor)
        {
            try
            {
                string key = infor.DriverName + infor.PortName;
                foreach (UpdateFwINI entry in UpdateFwINI.Instance.UpdateFW)
                {
                    string entryKey = entry.DriverName + entry.PortName;
                    if (entryKey.Equals(key))
                    {
                        if (entry.IsUpdating)
                        {
                            // The timeout comes from the first configured model whose
                            // SysODriverName list contains the driver name. When no model lists
                            // it, the null result throws and the catch returns false.
                            string strOSTimeOutUpdate = (from x in m_appSettings.LstCurrentPrinter
                                                         where x.SysODriverName.Contains(infor.DriverName)
                                                         select x).FirstOrDefault<CurrentPrinter>().SysOSTimeOutUpdate;
                            // The deadline is LastTimeUpdate plus the timeout in seconds; for
                            // example, 10:00:00 with timeout "600" gives 10:10:00.
                            DateTime time = Convert.ToDateTime(entry.LastTimeUpdate) + TimeSpan.FromSeconds((double)Convert.ToInt32(strOSTimeOutUpdate));
                            return (DateTime.Now.Subtract(time).Milliseconds <= 0);
                        }
                        return false;
                    }
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Works out the same deadline as CheckPrinterIsUpdate for the shared BRATEVEXUtility.infor
        /// record: LastTimeUpdate plus the SysOSTimeOutUpdate seconds of the first configured model
        /// whose driver list contains infor.DriverName. A missing model, or a time or timeout text
        /// that does not parse, throws and gives false.
        /// </summary>
        public static bool IsOverTimeOut()
        {
            try
            {
                string strOSTimeOutUpdate = (from x in m_appSettings.LstCurrentPrinter
                                             where x.SysODriverName.Contains(BRATEVEXUtility.infor.DriverName)
                                             select x).FirstOrDefault<CurrentPrinter>().SysOSTimeOutUpdate;
                DateTime timeOutAt = Convert.ToDateTime(BRATEVEXUtility.infor.LastTimeUpdate) + TimeSpan.FromSeconds((double)Convert.ToInt32(strOSTimeOutUpdate));
                return (DateTime.Now.Subtract(timeOutAt).Milliseconds > 0);
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Replaces the update record that has the same DriverName, PortName and CurrentUser, or
        /// appends infor when there is none; a replaced record moves to the end of the list. The
        /// finally block writes the module firmware file on every path, failures included.
        /// </summary>
        public static bool UpdateInforPrinter(UpdateFwINI infor)
        {
            try
            {
                string key = infor.DriverName + infor.PortName + infor.CurrentUser;
                List<UpdateFwINI> updateFW = UpdateFwINI.Instance.UpdateFW;
                foreach (UpdateFwINI entry in updateFW)
                {
                    string entryKey = entry.DriverName + entry.PortName + entry.CurrentUser;
                    if (entryKey.Equals(key))
                    {
                        // Returning right after Remove and Add keeps the foreach from moving on
                        // over the list it just changed, which would throw.
                        updateFW.Remove(entry);
                        updateFW.Add(infor);
                        return true;
                    }
                }
                updateFW.Add(infor);
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            finally
            {
                Firmware.WriteModuleFirmware();
            }
        }

        public static string GetPathExe(string AppName)
        {
            return BRATEVEXUtility.GetCurrentPathApp(AppName);
        }

        /// <summary>
        /// Starts the file with a normal window and returns without waiting. The using only
        /// releases the Process handle and does not stop the process; it also accepts the null that
        /// Process.Start can return. A missing file returns false without any attempt to start it.
        /// </summary>
        public static bool RunExe(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return false;
                }
                using (Process.Start(new ProcessStartInfo { FileName = filePath, WindowStyle = ProcessWindowStyle.Normal }))
                {
                }
                return true;
            }
            catch (InvalidEnumArgumentException exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            catch (InvalidOperationException exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            catch (FileNotFoundException exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            catch (Win32Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Opens strUri, or, when it is empty, the general support link from
        /// AppSettings.About_Support_Link with &lt;Location&gt; and &lt;Language&gt; replaced by
        /// the lowered culture parts. Only the four exception types listed are caught, so others
        /// reach the caller.
        /// </summary>
        public static void OpenSupportUri(string strUri)
        {
            try
            {
                string str = string.Empty;
                if (!string.IsNullOrEmpty(strUri))
                {
                    str = strUri;
                }
                else
                {
                    string currentLanguageAndLocation = BRATEVEXUtility.m_currentLanguageAndLocation;
                    LogCtrl.WritelogInfo(LogMessage.SUPPORT_URI + currentLanguageAndLocation);
                    // A culture without a "-" gets no support link. The support link is built
                    // only for two-letter language and region codes. Otherwise Process.Start gets
                    // an empty string.
                    string[] strArray = currentLanguageAndLocation.Split(new char[] { '-' });
                    if ((strArray.Length > 1) && (strArray[0].Length == 2) && (strArray[1].Length == 2))
                    {
                        // Example: the culture "fr-CA" puts "ca" in place of <Location> and "fr"
                        // in place of <Language>.
                        str = m_appSettings.About_Support_Link.Replace("<Location>", strArray[1].Trim().ToLower()).Replace("<Language>", strArray[0].Trim().ToLower());
                    }
                }
                Process.Start(str);
            }
            catch (Win32Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            catch (ObjectDisposedException exception)
            {
                LogCtrl.WritelogError(exception);
            }
            catch (InvalidOperationException exception)
            {
                LogCtrl.WritelogError(exception);
            }
            catch (FileNotFoundException exception)
            {
                LogCtrl.WritelogError(exception);
            }
        }

        /// <summary>
        /// Returns the models.json entry for the printer. It gives null when the printer is null,
        /// when it has neither sysOID nor model name, or when no entry matches. Having a sysOID
        /// lets the lookup run, but GetInfoBySysOID matches on PrinterModelName only, so a printer
        /// with only a sysOID finds nothing.
        /// </summary>
        public static Models.Model GetModelRepresentationURL(PrinterSetting m_currentPrinter)
        {
            Models.Model model = null;

            if (m_currentPrinter != null)
            {
                if (!string.IsNullOrEmpty(m_currentPrinter.sysOID) || !string.IsNullOrEmpty(m_currentPrinter.PrinterModelName))
                {
                    LogCtrl.WritelogInfo(string.Format(LogMessage.GET_MODEL_REPRESENTATION, m_currentPrinter.sysOID ?? string.Empty, m_currentPrinter.PrinterModelName));

                    model = GetInfoBySysOID(m_currentPrinter);
                }
            }
            return model;
        }

        /// <summary>
        /// Loads models.json from the application folder on every call and returns the first model
        /// whose ModelName equals the printer's model name (trimmed, case-insensitive). A missing
        /// or empty file, no match, or a load error gives null.
        /// </summary>
        public static Models.Model GetInfoBySysOID(PrinterSetting printer)
        {
            Models.Model model = null;
            try
            {
                var models = JsonHelper.ConvertJsonToObject<Models>(BRATEVEXUtility.GetCurrentPathApp("models.json"));
                if (models == null || models.ListModel.Count == 0)
                {
                    return null;
                }
                foreach (var item in models.ListModel)
                {
                    if (CompareValue(item.ModelName, printer.PrinterModelName))
                    {
                        model = item;
                        break;
                    }
                }
                return model;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the manual link from AppSettings.Manual_URL and the model's ManualURL, then opens
        /// it. The language part of the culture string picks the language and, through
        /// Constant.ListLanguageUserManual, the location; languages not in that map keep "en" and
        /// "us". Without a model, or with an empty ManualURL, the link stays empty and
        /// OpenSupportUri opens the general support link, as the catch also does.
        /// </summary>
        public static void GetUserManualUri(PrinterSetting printer)
        {
            try
            {
                string adjustedUri = string.Empty;
                var model = GetModelRepresentationURL(printer);
                string defaultLocation = "us";
                string defaultLanguage = "en";
                string currentLanguageAndLocation = BRATEVEXUtility.m_currentLanguageAndLocation;
                LogCtrl.WritelogInfo(LogMessage.SUPPLY_URI_1 + currentLanguageAndLocation);
                string[] array = currentLanguageAndLocation.Split(new char[] { '-' });
                // Example: "nb-NO" becomes "no", and if "no" is a key of ListLanguageUserManual,
                // its mapped location is used with language "no".
                if (array[0] == NORSK_BK_LANG_CODE || array[0] == NORSK_NL_LANG_CODE)
                    array[0] = NORSK_LANG_CODE;
                if (Constant.ListLanguageUserManual.Keys.Contains(array[0]))
                {
                    defaultLocation = Constant.ListLanguageUserManual[array[0]];
                    defaultLanguage = array[0];
                }
                if (model != null && !string.IsNullOrEmpty(model.ManualURL.Trim()))
                {
                    adjustedUri = m_appSettings.Manual_URL
                        .Replace("<ModelIdForManualURL>", model.ManualURL.Trim())
                        .Replace("<Location>", defaultLocation.ToLower())
                        .Replace("<Language>", defaultLanguage.ToLower());
                }
                LogCtrl.WritelogInfo(LogMessage.USER_MANUAL_URI + adjustedUri);
                OpenSupportUri(adjustedUri);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                OpenSupportUri(string.Empty);
            }
        }

        /// <summary>
        /// Builds the driver link from AppSettings.Download_URL, filling in the lowered language,
        /// the region and the model's DownloadURL, then opens it. No model, an empty DownloadURL,
        /// an empty link or any exception ends in the general support link.
        /// </summary>
        public static void GetDriverDownLoadUri(PrinterSetting printer)
        {
            try
            {
                string str = string.Empty;
                var model = PrinterUtil.GetModelRepresentationURL(printer);
                if (model != null && !string.IsNullOrEmpty(model.DownloadURL.Trim()))
                {
                    string currentLanguageAndLocation = BRATEVEXUtility.m_currentLanguageAndLocation;
                    LogCtrl.WritelogInfo(LogMessage.DRIVER_DOWNLOAD_1 + currentLanguageAndLocation);
                    string[] strArray = currentLanguageAndLocation.Split(new char[] { '-' });
                    // Both culture parts must be two letters. "de-DE" gives Location "de" and
                    // Language "de", while "zh-Hant-TW" has the four-letter part "Hant" and leaves
                    // the link empty.
                    if ((strArray[0].Length == 2) && (strArray[1].Length == 2))
                    {
                        str = m_appSettings.Download_URL.Replace("<Location>", strArray[1].ToLower()).Replace("<Language>", strArray[0].ToLower()).Replace("<ModelIdForDownloadURL>", model.DownloadURL.Trim());
                    }
                    else
                    {
                        str = string.Empty;
                    }
                }
                LogCtrl.WritelogInfo(LogMessage.DRIVER_DOWNLOAD_2 + str);
                PrinterUtil.OpenSupportUri(str);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                PrinterUtil.OpenSupportUri(string.Empty);
            }
        }

        public static void GetSupplyUri(PrinterSetting printer)
        {
            // Starts from the plain AppSettings.Supply_URL. It is replaced by a model-specific
            // link only when the printer's models.json entry has supply data, supplyurls.json
            // loads with entries, and the region part of the culture is a two-letter key of
            // Constant.ListLanguageAndLocation. The finally block opens whichever link was set
            // last, so a failure still opens Supply_URL, or the general support link if that
            // setting is empty.
            string adjustedUri = m_appSettings.Supply_URL;
            try
            {
                var model = PrinterUtil.GetModelRepresentationURL(printer);
                if (model != null && model.Supply != null)
                {
                    var supplyFile = JsonHelper.ConvertJsonToObject<SupplyURL>(BRATEVEXUtility.GetCurrentPathApp("supplyurls.json"));
                    if (supplyFile != null && supplyFile.Supplies.Count > 0)
                    {
                        string currentLanguageAndLocation = BRATEVEXUtility.m_currentLanguageAndLocation;
                        LogCtrl.WritelogInfo(LogMessage.SUPPLY_URI_1 + currentLanguageAndLocation);
                        string[] result = currentLanguageAndLocation.Split(new char[] { '-' });
                        if (result[1].Length == 2 && Constant.ListLanguageAndLocation.Keys.Contains(result[1]))
                        {
                            object printerSku = null;
                            string language = string.Empty;
                            // Region "ca" takes its language from the culture: "fr" for "fr-CA"
                            // and "en" for any other. Every other region uses the language mapped
                            // to it.
                            if (result[1].Equals("ca"))
                            {
                                language = result[0].Equals("fr") ? "fr" : "en";
                            }
                            else
                            {
                                language = Constant.ListLanguageAndLocation[result[1]];
                            }
                            // The SKU is the Supply object's extension data member named after the
                            // lowered region, for example member "us" for "en-US"; a missing or
                            // empty SKU keeps the plain link.
                            printerSku = GetExtensionDataMemberValue(model.Supply, result[1].Trim().ToLower());
                            if (printerSku != null && !string.IsNullOrEmpty(printerSku.ToString()))
                            {
                                // Every supply entry that lists the region overwrites adjustedUri,
                                // so the last matching entry decides the link. Example: region
                                // "ca", language "fr", Param "p=1" and SKU "123" give
                                // "<Url>?c=ca&l=fr&p=1&printersku=123".
                                foreach (var item in supplyFile.Supplies.Where(supply => supply.Country.Any(country => country.Equals(result[1].ToLower()))))
                                {
                                    adjustedUri = string.Format("{0}?c={1}&l={2}&{3}&printersku={4}", item.Url, result[1].ToLower(), language, item.Param, printerSku.ToString());
                                    LogCtrl.WritelogInfo(LogMessage.SUPPLY_URI_2 + adjustedUri);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                OpenSupportUri(adjustedUri);
            }
        }

        /// <summary>
        /// Returns the value of the member named dataMemberName among the data that the data
        /// contract serializer kept in ExtensionData, comparing names exactly. Gives null when no
        /// member has that name or when any reflection step throws, for example with a null
        /// ExtensionData.
        /// </summary>
        private static object GetExtensionDataMemberValue(IExtensibleDataObject extensibleObject, string dataMemberName)
        {
            try
            {
                object value = null;
                // The IExtensibleDataObject.ExtensionData property is implemented with an 
                // ExtensionDataObject defined in System.Runtime.Serialization.
                // There is no public API to refer to the ExtensionDataObject.Members property,
                // so the extension data members are read through reflection with BindingFlags.NonPublic.
                PropertyInfo extensionMembersProperty = typeof(ExtensionDataObject)
                    .GetProperty("Members", BindingFlags.Instance | BindingFlags.NonPublic);
                var members = (IList)extensionMembersProperty.GetValue(extensibleObject.ExtensionData, null);

                foreach (object member in members)
                {
                    PropertyInfo nameProperty = member.GetType().GetProperty("Name");
                    string name = (string)nameProperty.GetValue(member, null);
                    if (name == dataMemberName)
                    {
                        PropertyInfo valueProperty = member.GetType().GetProperty("Value");
                        object memberValue = valueProperty.GetValue(member, null);
                        // Each member's Value is a wrapper object whose own Value property holds
                        // the data, hence the second reflection step.
                        PropertyInfo realValueProperty = memberValue.GetType().GetProperty("Value");
                        value = realValueProperty.GetValue(memberValue, null);
                        break;
                    }
                }

                return value;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return null;
            }
        }

        /// <summary>
        /// Turns a tray level into display text. A positive level with a positive capacity becomes
        /// a truncated integer percentage: 100 of 250 gives "40", 1 of 3 gives "33", 300 of 250
        /// gives "120". A level of 0 gives the localized empty text and -3 the at-least-one text.
        /// Anything else, including a positive level with zero capacity, gives the unknown text. An
        /// exception gives an empty string, which GetTrayStatus treats as no entry.
        /// </summary>
        public static void SetCurrentLevelText(int maxCapacity, int currentLevel, out string prtInputCurrentLevelText)
        {
            try
            {
                if (maxCapacity > 0 && currentLevel > 0)
                {
                    prtInputCurrentLevelText = (currentLevel * 100 / maxCapacity).ToString();
                }
                else if (currentLevel == 0)
                {
                    prtInputCurrentLevelText = LocalizeHelper.Content("IDS_OVERVIEW_STATUS_EMPTY");
                }
                else if (currentLevel == -3)
                {
                    prtInputCurrentLevelText = LocalizeHelper.Content("IDS_OVERVIEW_STATUS_ATLEASTONE");
                }
                else
                {
                    prtInputCurrentLevelText = LocalizeHelper.Content(LocalizeID.IDS_UNKNOW);
                }
            }
            catch
            {
                prtInputCurrentLevelText = string.Empty;
            }
        }

        /// <summary>
        /// Returns the first module name of the first model entry whose name equals
        /// modelNameCurrent exactly and that has at least one module. Otherwise, or after a logged
        /// error, it returns an empty string.
        /// </summary>
        public static string GetModuleNameFW(string modelNameCurrent)
        {
            string moduleName = string.Empty;
            try
            {
                LogCtrl.WritelogInfo(LogMessage.GET_MODULE_FW_1 + modelNameCurrent);
                foreach (PrinterInforINI infoINI in PrinterUpdate.Instance.PrinterModeNames)
                {
                    if (infoINI.Name.Equals(modelNameCurrent) && infoINI.Modules.Count > 0)
                    {
                        moduleName = infoINI.Modules[0].ModuleNameValue;
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
            }
            LogCtrl.WritelogInfo(LogMessage.GET_MODULE_FW_2 + moduleName);
            return moduleName;
        }

        /// <summary>
        /// Fills the printer's status through LoadDynamicDLL, optionally followed by the firmware,
        /// model-name and printer-info queries. printerStatus is never left empty; it falls back to
        /// the localized offline text. True means only that no exception escaped, not that the
        /// device answered.
        /// </summary>
        public static bool GetPrinterStatusUtil(ref PrinterSetting defaultPrinter, bool isGetFirmware = false)
        {
            try
            {
                LoadDynamicDLL.GetPrinterStatus(ref defaultPrinter);
                if (isGetFirmware)
                {
                    GetFirmWarePrinterUtil(ref defaultPrinter, true, string.Empty);
                }
                if (string.IsNullOrEmpty(defaultPrinter.printerStatus))
                {
                    defaultPrinter.printerStatus = LocalizeHelper.Content(LocalizeID.IDS_E_OFFLINE);
                }
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Runs the LoadDynamicDLL firmware-version and model-name queries in that order, then the
        /// printer-info query when isGetServiceTag is set. param goes only to the firmware query,
        /// and true means none of them threw.
        /// </summary>
        public static bool GetFirmWarePrinterUtil(ref PrinterSetting defaultPrinter, bool isGetServiceTag, string param)
        {
            try
            {
                LoadDynamicDLL.GetFirmwareVersion(ref defaultPrinter, param);
                LoadDynamicDLL.GetModelName(ref defaultPrinter);
                if (isGetServiceTag)
                {
                    LoadDynamicDLL.GetPrinterInfor(ref defaultPrinter);
                }
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Runs the same query sequence as GetFirmWarePrinterUtil against an UpdateFWInfomation
        /// target through the Ex variants.
        /// </summary>
        public static bool GetFirmWarePrinterUtilEx(ref UpdateFWInfomation UpdateFWInfomation, bool isGetServiceTag, string param)
        {
            try
            {
                LoadDynamicDLL.GetFirmwareVersionEx(ref UpdateFWInfomation, param);
                LoadDynamicDLL.GetModelNameEx(ref UpdateFWInfomation);
                if (isGetServiceTag)
                {
                    LoadDynamicDLL.GetPrinterInforEx(ref UpdateFWInfomation);
                }
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Returns the full culture string when its language part equals
        /// LocalizeHelper.CurrentLanguages exactly, and "en-US" otherwise or on any error. Example:
        /// "ja-JP" with CurrentLanguages "ja" gives "ja-JP"; with "fr" it gives "en-US".
        /// </summary>
        public static string GetLanguageRENVELIN()
        {
            string language = "en-US";
            try
            {
                string[] array = BRATEVEXUtility.m_currentLanguageAndLocation.Split(new char[] { '-' });
                if (array[0].Equals(LocalizeHelper.CurrentLanguages))
                {
                    language = BRATEVEXUtility.m_currentLanguageAndLocation;
                }
            }
            catch
            {
            }
            return language;
        }

        /// <summary>
        /// Reads the service tag from the status reply. A missing printer_info gives false, a null
        /// tag becomes an empty string with true, and a null body throws and gives false.
        /// </summary>
        public static bool GetServiceTag(PrinterStatusProperties printerPro, ref string serviceTag)
        {
            try
            {
                if (printerPro.body.printer_info == null)
                {
                    return false;
                }
                serviceTag = printerPro.body.printer_info.service_tag ?? string.Empty;
                return true;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Takes the status_string of the first listStatus entry. A null reply or body, an empty
        /// list, or an empty first string gives false and leaves printerStatus unchanged; a null
        /// listStatus throws and also gives false.
        /// </summary>
        public static bool GetPrinterStatus(PrinterStatusProperties printerStatusProperties, ref string printerStatus)
        {
            try
            {
                if ((((printerStatusProperties) != null) && (printerStatusProperties.body != null)) && ((printerStatusProperties.body.listStatus.Count > 0) && !string.IsNullOrEmpty(printerStatusProperties.body.listStatus[0].status_string)))
                {
                    printerStatus = printerStatusProperties.body.listStatus[0].status_string;
                    LogCtrl.WritelogInfo(LogMessage.GET_PRINTER_STATUS + printerStatusProperties.body.listStatus[0].status_string);
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
        }

        /// <summary>
        /// Adds one AlertCodeString for each alert that passes the filters. alert_group, alert_code
        /// and both severity fields, where present, must parse to values in Constant's USB lists;
        /// an empty field skips its check. A kept alert needs a non-empty alert_string and either
        /// an alert_code_string or a severity of 3, 4 or 5. Returns true when lstArlert ends
        /// non-empty, counting entries it held before the call.
        /// </summary>
        public static bool GetAlertDescription(PrinterStatusProperties printerStatusProperties, ref List<AlertCodeString> lstArlert)
        {
            try
            {
                if (printerStatusProperties != null)
                {
                    foreach (PrinterStatusProperties.Alert alert in printerStatusProperties.body.listAlert)
                    {
                        int implPrtAlertGroup;
                        if (!string.IsNullOrEmpty(alert.alert_group))
                        {
                            // int.TryParse leaves 0 for text that does not parse, so such a value
                            // passes only if the list contains 0.
                            int.TryParse(alert.alert_group, out implPrtAlertGroup);
                            if (!Constant.ListAlertGroupUSB.Contains(implPrtAlertGroup))
                            {
                                LogCtrl.WritelogError("Ignore Alert because RENVELIN not support alert_group :" + alert.alert_group);
                                continue;
                            }

                        }
                        if (!string.IsNullOrEmpty(alert.alert_code))
                        {
                            int implPrtAlertCode;
                            int.TryParse(alert.alert_code, out implPrtAlertCode);
                            if (!Constant.ListAlertCodeUSB.Contains(implPrtAlertCode))
                            {
                                LogCtrl.WritelogError("Ignore Alert because RENVELIN not support alert_code :" + alert.alert_code);
                                continue;
                            }

                        }
                        bool isWarning = false;
                        int implPrtAlertSeverityWarningLevelInt = 0;
                        int implPrtAlertSeverityCriticalLevelInt = 0;
                        if (!string.IsNullOrEmpty(alert.severily_level))
                        {
                            int.TryParse(alert.severily_level, out implPrtAlertSeverityWarningLevelInt);
                            if (!Constant.ListSeverilyLevelUSB.Contains(implPrtAlertSeverityWarningLevelInt))
                            {
                                LogCtrl.WritelogError("Ignore Alert because RENVELIN not support severily_level :" + alert.severily_level);
                                continue;
                            }
                            // Severity 1 or 4 in either field marks a warning. Example, if
                            // ListSeverilyLevelUSB holds both values: severily_level "4" alone is
                            // kept and stored as a warning, while "1" without a code string is a
                            // warning but is not stored.
                            if ((implPrtAlertSeverityWarningLevelInt == 1) ||
                                (implPrtAlertSeverityWarningLevelInt == 4))
                            {
                                isWarning = true;
                            }

                        }
                        if (!string.IsNullOrEmpty(alert.severity_level))
                        {
                            int.TryParse(alert.severity_level, out implPrtAlertSeverityCriticalLevelInt);
                            if (!Constant.ListSeverilyLevelUSB.Contains(implPrtAlertSeverityCriticalLevelInt))
                            {
                                LogCtrl.WritelogError("Ignore Alert because RENVELIN not support severily_level :" + alert.severity_level);
                                continue;
                            }
                            if ((implPrtAlertSeverityCriticalLevelInt == 1) ||
                                (implPrtAlertSeverityCriticalLevelInt == 4))
                            {
                                isWarning = true;
                            }

                        }
                        if (!string.IsNullOrEmpty(alert.alert_string))
                        {
                            // check severity level
                            if ((!string.IsNullOrEmpty(alert.alert_code_string)) || (implPrtAlertSeverityWarningLevelInt == 3) || (implPrtAlertSeverityWarningLevelInt == 4) || (implPrtAlertSeverityWarningLevelInt == 5) || (implPrtAlertSeverityCriticalLevelInt == 3) || (implPrtAlertSeverityCriticalLevelInt == 4) || (implPrtAlertSeverityCriticalLevelInt == 5))
                            {
                                string item = alert.alert_string;
                                string alertCode = alert.alert_code_string;
                                if (!string.IsNullOrEmpty(alertCode))
                                {
                                    // Example: "Paper jam" with code "12-345" is stored as "Paper
                                    // jam [12-345]", the same layout that SetFormatAlert produces.
                                    item = string.Format("{0} [{1}]", item, alertCode);
                                }
                                lstArlert.Add(new AlertCodeString
                                {
                                    AlertCode = alertCode,
                                    AlertString = item,
                                    IsWarning = isWarning,
                                });
                            }

                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return lstArlert.Count > 0;
        }

        /// <summary>
        /// Adds one TonerStatus for each supply that passes the filters. A non-empty type must
        /// parse to 3 and appear in ListSuppliesType. The color must be listed in ListSuppliesColor
        /// (lowered, trimmed) and remaining must be present. A non-empty supply_status must appear
        /// in ListSuplliesStatus. Supplies with an empty color are dropped. Returns true when the
        /// list ends non-empty; a null reply or an exception gives false.
        /// </summary>
        public static bool GetTonner(PrinterStatusProperties printerStatusProperties, ref List<TonerStatus> lstTonerStatuses)
        {
            try
            {
                if (printerStatusProperties != null)
                {
                    foreach (PrinterStatusProperties.Supply supply in printerStatusProperties.body.listSupplies)
                    {
                        string tonnerVisible = "Visible";
                        string visibleText = "Collapsed";
                        string processBarVisible = "Visible";
                        string textValue = PrinterUtil.m_unknowStr;
                        string labelTonerColor = "#444";
                        string visibleTonerAlert = "Collapsed";
                        string borderThickness = string.Empty;
                        string borderColor = string.Empty;
                        if (!string.IsNullOrEmpty(supply.type))
                        {
                            LogCtrl.WritelogInfo(LogMessage.GET_TONER_1 + supply.type);
                            int suppTypeInt;
                            int.TryParse(supply.type, out suppTypeInt);
                            // The test lets a supply through only when its type is 3 and that
                            // value is also in ListSuppliesType; an empty type skips the test
                            // entirely.
                            if ((!Constant.ListSuppliesType.Contains(suppTypeInt)) || (suppTypeInt != 3))
                            {
                                continue;
                            }

                        }
                        if (!string.IsNullOrEmpty(supply.color))
                        {
                            int suppRemainingInt;
                            LogCtrl.WritelogInfo(LogMessage.GET_TONER_2 + supply.color);
                            if (Constant.ListSuppliesColor.Contains(supply.color.ToLower().Trim()) && !string.IsNullOrEmpty(supply.remaining))
                            {
                                if (!string.IsNullOrEmpty(supply.supply_status))
                                {
                                    int suppStatusInt;
                                    LogCtrl.WritelogInfo(LogMessage.GET_TONER_3 + supply.supply_status);
                                    int.TryParse(supply.supply_status, out suppStatusInt);
                                    if (!Constant.ListSuplliesStatus.Contains(suppStatusInt))
                                    {
                                        continue;
                                    }
                                    // Status -2, 1 or 2 turns on the alert marker with a red label
                                    // and a red border of thickness 2.
                                    if ((suppStatusInt == -2) || (suppStatusInt == 1) || (suppStatusInt == 2))
                                    {
                                        visibleTonerAlert = "Visible";
                                        labelTonerColor = "Red";
                                        borderColor = "Red";
                                        borderThickness = "2";
                                    }
                                }
                                // A remaining value of -1, -2 or -3 hides the bar and shows text
                                // instead: the at-least-one text for -3, the unknown text
                                // otherwise. A value of 0 keeps the bar and turns on the red alert
                                // marker. Text that does not parse counts as 0, so it looks like
                                // an empty supply.
                                int.TryParse(supply.remaining, out suppRemainingInt);
                                if ((suppRemainingInt == -1) || (suppRemainingInt == -2) || (suppRemainingInt == -3))
                                {
                                    if (suppRemainingInt == -3)
                                    {
                                        textValue = PrinterUtil.m_atLeastOneStr;
                                    }
                                    tonnerVisible = "Collapsed";
                                    processBarVisible = "Collapsed";
                                    visibleText = "Visible";
                                    labelTonerColor = "Red";
                                }
                                else if (suppRemainingInt == 0)
                                {
                                    visibleTonerAlert = "Visible";
                                    labelTonerColor = "Red";
                                    borderColor = "Red";
                                    borderThickness = "2";
                                }

                                // The label uses the key LocalizeID.IDS_OVERVIEW_TONER_STATUS with
                                // the upper-cased color appended; "cyan" adds "CYAN". "unknown"
                                // and "other" share a single key, and an empty lookup falls back
                                // to the raw color text.
                                string key = string.Empty;
                                if (supply.color.ToLower().Trim().Equals("unknown") || supply.color.ToLower().Trim().Equals("other"))
                                {
                                    key = LocalizeID.IDS_OVERVIEW_TONER_STATUS_UNKNOWN;
                                }
                                else
                                {
                                    key = LocalizeID.IDS_OVERVIEW_TONER_STATUS + supply.color.ToUpper();
                                }
                                string tonerColor = LocalizeHelper.Content(key);
                                if (string.IsNullOrEmpty(tonerColor))
                                {
                                    tonerColor = supply.color;
                                }
                                TonerStatus item = new TonerStatus();
                                item.TonerColor = tonerColor;
                                // Both the value and the text hold the raw remaining number, which
                                // is negative in the no-bar states above.
                                item.TonerColorValue = suppRemainingInt;
                                item.TonerColorText = suppRemainingInt;
                                item.TonerColorBar = supply.color;
                                item.TonerColorBarName = supply.color;
                                item.TonerValuePercent = "Visible";
                                item.TonerBoder = borderColor;
                                item.TonerBorderThickness = borderThickness;
                                item.LabelTonerColor = labelTonerColor;
                                item.VisibleTonerAlert = visibleTonerAlert;
                                item.VisibleText = visibleText;
                                item.TonnerVisible = tonnerVisible;
                                item.TextValue = textValue;
                                item.ProcessBarVisible = processBarVisible;
                                lstTonerStatuses.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return lstTonerStatuses.Count > 0;
        }

        /// <summary>
        /// Adds a TrayStatus for every input that has a name, a current level and a capacity, with
        /// the level turned into text by SetCurrentLevelText; an empty text adds nothing. True when
        /// lstTrayStatus ends non-empty; a null reply or an exception gives false.
        /// </summary>
        public static bool GetTrayStatus(PrinterStatusProperties printerStatusProperties, ref List<TrayStatus> lstTrayStatus, ref PrinterSetting defaultPrinter)
        {
            try
            {
                if (printerStatusProperties != null)
                {
                    foreach (PrinterStatusProperties.InputInfor inputInfo in printerStatusProperties.body.listInputInfor)
                    {
                        if ((!string.IsNullOrEmpty(inputInfo.paper_source_name) && !string.IsNullOrEmpty(inputInfo.current_level)) && !string.IsNullOrEmpty(inputInfo.max_capacity))
                        {
                            int maxCapacityInt = 0;
                            int currentLevelInt = 0;
                            int.TryParse(inputInfo.max_capacity, out maxCapacityInt);
                            int.TryParse(inputInfo.current_level, out currentLevelInt);
                            string prtInputCurrentLevelText = string.Empty;
                            SetCurrentLevelText(maxCapacityInt, currentLevelInt, out prtInputCurrentLevelText);
                            if (!string.IsNullOrEmpty(prtInputCurrentLevelText))
                            {
                                lstTrayStatus.Add(new TrayStatus(inputInfo.paper_source_name, string.Empty, prtInputCurrentLevelText));
                            }
                        }
                        // paperSizeSupport is filled only while it is still empty, so the first
                        // input that reports a paper size wins, even an input with no level data.
                        if (string.IsNullOrEmpty(defaultPrinter.paperSizeSupport) && !string.IsNullOrEmpty(inputInfo.paper_size_string))
                        {
                            defaultPrinter.paperSizeSupport = inputInfo.paper_size_string;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                LogCtrl.WritelogError(exception);
                return false;
            }
            return lstTrayStatus.Count > 0;
        }

        /// <summary>
        /// Calls the WMI Win32_Printer method SetDefaultPrinter for the queue with this DeviceId
        /// and reports success when its ReturnValue is 0. A null result, a non-zero return, or an
        /// exception such as for an unknown printer gives false.
        /// </summary>
        public static bool SetDefaultPrinterOnOS(string printerName)
        {
            // Backslashes and single quotes are escaped for the WMI object path, so the queue
            // \\srv\P1 is addressed as DeviceId='\\\\srv\\P1'.
            string path = "win32_printer.DeviceId='" + (printerName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            ManagementObject mgmtObj = new ManagementObject(path);

            try
            {
                var objout = mgmtObj.InvokeMethod("SetDefaultPrinter", null, null);

                if (objout == null)
                {
                    return false;
                }

                // ReturnValue comes back as a boxed UInt32, which must be unboxed as UInt32 before
                // the int conversion; unboxing it directly as int would throw.
                int retval = (int)(UInt32)objout.Properties["ReturnValue"].Value;
                if (retval == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// A non-empty user setting wins over the application setting. The result is true only for
        /// "1" (trimmed), so any other text, including "true", means false.
        /// </summary>
        public static bool GetFollowOSDefault()
        {
            try
            {
                var fllwOS = UserSettings.Instance.FollowTheOSDefaultPrinter;
                if (string.IsNullOrEmpty(fllwOS))
                {
                    fllwOS = m_appSettings.FollowTheOSDefaultPrinter;
                }
                return CompareValue(fllwOS, "1");
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves the text unchanged and writes the user settings file; GetFollowOSDefault later
        /// treats only "1" as on.
        /// </summary>
        public static void SetFollowOSDefault(string followStr)
        {
            try
            {
                UserSettings.Instance.FollowTheOSDefaultPrinter = followStr;
                UserSettings.SaveXMLFile(false);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Returns a new list without the entries whose printerName equals the view's name
        /// (trimmed, case-insensitive); the input list is unchanged. Entries with an empty name are
        /// always kept, because CompareValue never matches empty values.
        /// </summary>
        public static List<PrinterProperty> CreateListPrinterData(PrinterView printerView, List<PrinterProperty> printerData)
        {
            try
            {
                var temp = new List<PrinterProperty>();
                foreach (var item in printerData)
                {
                    if (!CompareValue(item.printerName, printerView.m_name))
                    {
                        temp.Add(item);
                    }
                }
                return temp;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return new List<PrinterProperty>();
            }
        }

        /// <summary>
        /// Reads the printer's device ID from the library whose handle is pDll through three
        /// exported functions, called in order: set the target printer by OS name, set the
        /// community name, then read the ID. A zero handle, a missing export or a setter that does
        /// not return 1 gives an empty string.
        /// </summary>
        public static string GetDeviceUniqueID(PrinterSetting printer, IntPtr pDll)
        {
            try
            {
                string result = string.Empty;

                if (pDll == IntPtr.Zero)
                {
                    LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/Cant load Dll");
                    result = string.Empty;
                    return result;
                }

                IntPtr pAddressOfFunctionSetTarger = BRATEVEXNativeMethods.GetProcAddress(pDll, LoadDynamicDLL.APIPiSetTargetPrinter);
                if (pAddressOfFunctionSetTarger == IntPtr.Zero)
                {
                    LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/Set targer printer fail");
                    return result;
                }
                else
                {
                    LoadDynamicDLL.PiSetTargetPrinter funcSetTarget = (LoadDynamicDLL.PiSetTargetPrinter)Marshal.GetDelegateForFunctionPointer(
                                                        pAddressOfFunctionSetTarger,
                                                        typeof(LoadDynamicDLL.PiSetTargetPrinter));

                    LogCtrl.WritelogInfo(string.Format("PrinterUtil/GetDeviceUniqueID/SetTarger printer: {0}", printer.nameOS ?? string.Empty));
                    // The next two calls take no printer argument, so they rely on the target set
                    // here.
                    int retVal = funcSetTarget(printer.nameOS ?? string.Empty);
                    if (retVal != 1)
                    {
                        LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/Set targer with printer nameOS fail");
                        return result;
                    }
                }

                UpdateFWInfomation infor = new UpdateFWInfomation();
                infor.driverName = printer.driverName;
                infor.portName = printer.portName;
                LastCheckInfor lastCheckInfor = new LastCheckInfor();
                GetLastCheck(infor, ref lastCheckInfor);
                // The community name is the one saved in the last-check record for this driver and
                // port, or the application default when none is saved.
                if (string.IsNullOrEmpty(lastCheckInfor.communityName))
                {
                    lastCheckInfor.communityName = Entity.AppSettings.CreateInstance().CommunityName;
                }

                IntPtr pAddressOfFunctionSetCommunity = BRATEVEXNativeMethods.GetProcAddress(pDll, LoadDynamicDLL.APIPiSetCommunityName);
                if (pAddressOfFunctionSetCommunity == IntPtr.Zero)
                {
                    LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/pAddressOfFunctionSetCommunity fail");
                    return result;
                }
                else
                {
                    LoadDynamicDLL.PiSetCommunityName funcSetCommunity = (LoadDynamicDLL.PiSetCommunityName)Marshal.GetDelegateForFunctionPointer(
                                                        pAddressOfFunctionSetCommunity,
                                                        typeof(LoadDynamicDLL.PiSetCommunityName));
                    LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/communityName: " + lastCheckInfor.communityName);

                    int retVal = funcSetCommunity(lastCheckInfor.communityName);
                    if (retVal != 1)
                    {
                        LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/FunctionSetCommunity fail");
                        return result;
                    }
                }

                IntPtr pAddressOfFunctionGetDeviceUniqueID = BRATEVEXNativeMethods.GetProcAddress(pDll, LoadDynamicDLL.APIPiGetDeviceUniqueID);
                if (pAddressOfFunctionGetDeviceUniqueID == IntPtr.Zero)
                {
                    LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/Load address function fail");
                    return result;
                }
                else
                {
                    LoadDynamicDLL.PiGetDeviceUniqueID funcGetDeviceUniqueID = (LoadDynamicDLL.PiGetDeviceUniqueID)Marshal.GetDelegateForFunctionPointer(
                                                        pAddressOfFunctionGetDeviceUniqueID,
                                                        typeof(LoadDynamicDLL.PiGetDeviceUniqueID));

                    StringBuilder deviceUniqueID = new StringBuilder(0xc1c);
                    int retVal = 0;

                    // Even when the read does not return 1, the method returns whatever is left in
                    // the buffer, which may be empty.
                    if (funcGetDeviceUniqueID(deviceUniqueID, ref retVal) != 1)
                    {
                        LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/Get deviceUniqueID fail");
                    }
                    result = deviceUniqueID.ToString();
                    LogCtrl.WritelogInfo("PrinterUtil/GetDeviceUniqueID/ deviceUniqueID: " + result);
                }
                return result;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Merges print queues that report the same device ID into one entry and returns one
        /// printer per group. The ID groups come first, in order of first appearance, then each
        /// printer without an ID as its own group, in input order. Any exception returns the input
        /// list.
        /// </summary>
        public static List<PrinterSetting> SortPrinterListWithDeviceUniqueID(List<PrinterSetting> printerList)
        {
            var returnList = new List<PrinterSetting>();

            try
            {
                // The library from Constant.VENDOR_MIB_DLL is loaded once for all printers and
                // freed before grouping. Each printer's deviceUniqueID is overwritten, so the
                // input objects change even when the method later falls back to returning the
                // input list.
                string dll = BRATEVEXUtility.GetCurrentPathApp(Constant.VENDOR_MIB_DLL);
                IntPtr vendorMIB = LoadDynamicDLL.LoadDll(dll, true);
                foreach (var printer in printerList)
                {
                    var strTmp = string.Empty;
                    getPortAddress(ref strTmp, printer);
                    string deviceID = GetDeviceUniqueID(printer, vendorMIB);
                    printer.deviceUniqueID = deviceID;
                }
                LoadDynamicDLL.FreeDLL(ref vendorMIB);
                List<PrinterDeviceUID> lstWithDeviceUID = (from n in printerList
                                                           where !string.IsNullOrEmpty(n.deviceUniqueID)
                                                           group n by n.deviceUniqueID into group1
                                                           select new PrinterDeviceUID()
                                                           {
                                                               deviceUniqueID = group1.Key,
                                                               lstPrinter = group1.ToList<PrinterSetting>(),
                                                               count = group1.Count<PrinterSetting>()
                                                           }).ToList();

                var lstWithDeviceUIDNull = from n in printerList
                                           where string.IsNullOrEmpty(n.deviceUniqueID)
                                           select new PrinterDeviceUID()
                                           {
                                               deviceUniqueID = n.deviceUniqueID,
                                               lstPrinter = new List<PrinterSetting>() { n },
                                               count = 1
                                           };
                lstWithDeviceUID.AddRange(lstWithDeviceUIDNull);
                // The count is 0 only for an empty input, because every printer lands in one of
                // the two groupings.
                if (lstWithDeviceUID.Count == 0)
                {
                    return printerList;
                }
                else
                {
                    bool existDefault;
                    foreach (var group in lstWithDeviceUID)
                    {
                        existDefault = false;
                        foreach (PrinterSetting rs in group.lstPrinter)
                        {
                            if (CompareValue(rs.isDefault, Constant.TRUE_VALUE))
                            {
                                group.lstNameOSDisplay.Insert(0, rs.nameOS);
                                existDefault = true;
                            }
                            else if (rs.nameOS.IndexOf("PCL6") > -1)
                            {
                                group.lstNameOSDisplay.Add(rs.nameOS);
                            }
                            if (rs.lstNameOSIgnore != null)
                            {
                                foreach (string item in rs.lstNameOSIgnore)
                                {
                                    group.lstNameOSIgnore.Add(item);
                                }
                            }

                            group.lstNameOSIgnore.Add(rs.nameOS);
                        }

                        if (group.lstNameOSDisplay.Count > 0)
                        {
                            // Sorting only without a default keeps the default queue at index 0
                            // when it exists.
                            if (!existDefault)
                            {
                                group.lstNameOSDisplay.Sort(comparisonN);
                            }

                            group.nameOSDisplay = group.lstNameOSDisplay[0];
                            if (group.lstNameOSIgnore.Count > 0)
                            {
                                List<string> listDistinct = group.lstNameOSIgnore.Distinct().ToList<string>();
                                group.lstNameOSIgnore.Clear();
                                group.lstNameOSIgnore = listDistinct;
                                group.lstNameOSIgnore.Sort(comparisonN);
                            }
                        }
                        else
                        {
                            // With no default and no PCL6 queue, the group shows the first name of
                            // its de-duplicated, sorted ignore list, which always holds at least
                            // the group's own names.
                            List<string> listDistinct = group.lstNameOSIgnore.Distinct().ToList<string>();
                            group.lstNameOSIgnore.Clear();
                            group.lstNameOSIgnore = listDistinct;
                            group.lstNameOSIgnore.Sort(comparisonN);
                            group.nameOSDisplay = group.lstNameOSIgnore[0];
                        }
                    }

                    // The display name is matched back to the input with CompareValue. The first
                    // printer whose OS name equals it, ignoring case, is returned and receives the
                    // group's ignore list object.
                    foreach (var group in lstWithDeviceUID)
                    {
                        foreach (PrinterSetting rs in printerList)
                        {
                            if (CompareValue(group.nameOSDisplay, rs.nameOS))
                            {
                                rs.lstNameOSIgnore = group.lstNameOSIgnore;

                                returnList.Add(rs);
                                break;
                            }
                        }
                    }
                    return returnList;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return printerList;
            }

        }

        /// <summary>
        /// Merges queues that share a port name and returns one printer per group, carrying the
        /// group's name and driver lists. Printers without a port name each form their own group,
        /// and any exception returns the input list.
        /// </summary>
        public static List<PrinterSetting> SortPrinterListWithPortName(List<PrinterSetting> printerList, List<CurrentPrinter> LstCurrentPrinter)
        {
            var returnList = new List<PrinterSetting>();
            try
            {
                List<PrinterPortName> lstWithDeviceUID = (from n in printerList
                                                          where !string.IsNullOrEmpty(n.portName)
                                                          group n by n.portName into group1
                                                          select new PrinterPortName()
                                                          {
                                                              portName = group1.Key,
                                                              lstPrinter = group1.ToList<PrinterSetting>(),
                                                              count = group1.Count<PrinterSetting>()
                                                          }).ToList();

                var lstWithDeviceUIDNull = from n in printerList
                                           where string.IsNullOrEmpty(n.portName)
                                           select new PrinterPortName()
                                           {
                                               portName = n.deviceUniqueID,
                                               lstPrinter = new List<PrinterSetting>() { n },
                                               count = 1
                                           };
                lstWithDeviceUID.AddRange(lstWithDeviceUIDNull);
                if (lstWithDeviceUID.Count == 0)
                {
                    return printerList;
                }
                else
                {
                    bool existDriverOS;
                    foreach (var group in lstWithDeviceUID)
                    {
                        foreach (var item in group.lstPrinter)
                        {
                            // A printer whose driver name appears in any configured model's
                            // SysOExcludeDriverName list (trimmed, case-insensitive) is left out
                            // of the display, ignore and driver lists; the search stops at the
                            // first model that excludes it.
                            existDriverOS = false;
                            for (int j = 0; j < LstCurrentPrinter.Count; j++)
                            {
                                existDriverOS = false;
                                List<string> sysOExcludeDriverName = LstCurrentPrinter[j].SysOExcludeDriverName;
                                if ((sysOExcludeDriverName != null) && (sysOExcludeDriverName.Count > 0))
                                {
                                    for (int k = 0; k < sysOExcludeDriverName.Count; k++)
                                    {
                                        try
                                        {
                                            string str = sysOExcludeDriverName[k];
                                            if (CompareValue(str, item.driverName))
                                            {
                                                LogCtrl.WritelogInfo(string.Format(LogMessage.COMPARE_DRIVER_1, item.nameOS, item.driverName));
                                                existDriverOS = true;
                                                break;
                                            }
                                        }
                                        catch (Exception exception)
                                        {
                                            LogCtrl.WritelogError(exception);
                                        }
                                    }
                                }
                                if (existDriverOS)
                                {
                                    break;
                                }
                            }

                            if (!existDriverOS)
                            {
                                // Example: port USB001 with "A PCL6" (driver d1) and "A PS"
                                // (driver d2, excluded) gives display "A PCL6", lstNameOSIgnore
                                // ["A PCL6"] and lstDriverName ["d1"].
                                if (item.nameOS.IndexOf("PCL6") > -1)
                                {
                                    group.lstNameOSDisplay.Add(item.nameOS);
                                }
                                group.lstNameOSIgnore.Add(item.nameOS);
                                group.lstDriverName.Add(item.driverName);
                            }

                        }

                        // The shown queue is the first PCL6 name in comparisonN order, else the
                        // first remaining name, else the group's first printer when every member
                        // was excluded.
                        if (group.lstNameOSDisplay.Count > 0)
                        {
                            group.lstNameOSDisplay.Sort(comparisonN);
                            group.nameOSDisplay = group.lstNameOSDisplay[0];
                            if (group.lstNameOSIgnore.Count > 0)
                            {
                                group.lstNameOSIgnore.Sort(comparisonN);
                            }
                        }
                        else
                        {
                            if (group.lstNameOSIgnore.Count > 0)
                            {
                                group.lstNameOSIgnore.Sort(comparisonN);
                                group.nameOSDisplay = group.lstNameOSIgnore[0];
                            }
                            else
                            {
                                if (group.lstPrinter.Count > 0)
                                {
                                    group.nameOSDisplay = group.lstPrinter[0].nameOS;
                                }
                            }
                        }
                    }

                    foreach (var group in lstWithDeviceUID)
                    {
                        foreach (PrinterSetting rs in printerList)
                        {
                            if (CompareValue(group.nameOSDisplay, rs.nameOS))
                            {
                                rs.lstNameOSIgnore = group.lstNameOSIgnore;
                                rs.lstDriverName = group.lstDriverName;
                                returnList.Add(rs);
                                break;
                            }
                        }
                    }
                    return returnList;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return printerList;
            }
        }

        /// <summary>
        /// Ranks a color word case-insensitively: cyan 1, magenta 2, yellow 3, black 4, anything
        /// else 5. A null text throws.
        /// </summary>
        private static int MapPriority(string priority)
        {
            switch (priority.ToLowerInvariant())
            {

                case "cyan":
                    return 1;
                case "magenta":
                    return 2;
                case "yellow":
                    return 3;
                case "black":
                    return 4;
                default:
                    return 5;
            }


        }

        /// <summary>
        /// Orders toner entries cyan, magenta, yellow, black, then the rest; OrderBy is stable, so
        /// equal ranks keep their input order. The rank comes from TonerColor, which GetTonner
        /// fills with the localized label, so only labels that read as these four words get ranks 1
        /// to 4. On error, for example a null TonerColor, the original list is returned.
        /// </summary>
        public static List<TonerStatus> SortTonerByPriority(List<TonerStatus> lstTonerStatus)
        {
            try
            {
                var prioritized = from t in lstTonerStatus
                                  orderby MapPriority(t.TonerColor.Trim())
                                  select t;

                return prioritized.ToList();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return lstTonerStatus;
            }
        }

        public enum Priority
        {
            cyan = 0,
            magenta = 1,
            yellow = 2,
            black = 3
        }

        // used by 001
        /// <summary>Device states of a printer (PrinterSetting.deviceStatus) that stop a printer-software update.</summary>
        public enum UpdatePSM
        {
            /// <summary>
            /// GetIconWarning compares deviceStatus with both values; either one shows the warning
            /// marker when printerStatus is non-empty.
            /// </summary>
            Error = 3,
            Pause = 5
        }
    }
}
