/*
 * Installs the printers for one model from command-line options and records their names.
 * InstallDriver reads the options and picks a TCP/IP or USB port. It then walks the PCL, XPS, PS
 * and Fax drivers in turn, taking each driver name from the model's section of the ConfigFile and
 * each package folder from its Common section. Every install goes through InstallPrinter, which
 * adds a printer only when none exists for that driver and port, and otherwise renames the
 * existing one. Installed names are written through BrMfInfo, and IsWin8Over decides whether the
 * XPS step runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SetupCommonLib;

namespace PrtDrvInst
{
    /// <summary>
    /// プリンタドライバインストール機能クラス
    /// </summary>
    public class InstallPrinterDriver
    {
        /// <summary>
        /// プリンタドライバインストール主処理
        /// </summary>
        /// <returns>結果</returns>
        public static bool InstallDriver()
        {
            // Starts true and is only ever set to false. A failed driver does not stop the later
            // drivers from being tried, so the result is false if any checked step failed.
            bool bRet = true;

            string strModelName = CommandLine.GetCommandLineData("/ModelName");
            string strNodeName = CommandLine.GetCommandLineData("/NodeName");
            string strIpAddress = CommandLine.GetCommandLineData("/IpAddress");
            string strUsbPort = CommandLine.GetCommandLineData("/UsbPort");
            string portName = CommandLine.GetCommandLineData("/PortName");
            string strEntryName = CommandLine.GetCommandLineData("/EntryName");
            // Only the exact value "1" turns these flags on; any other value leaves them false.
            bool bDefaultPrinter = CommandLine.GetCommandLineData("/DefaultPrinter") == "1" ? true : false;
            bool bShared = CommandLine.GetCommandLineData("/SharedPrinter") == "1" ? true : false;
            string strShareName = CommandLine.GetCommandLineData("/ShareName");
                    
            string printerPort = null;
            // A node name or IP address takes priority over a USB port: when both are given, the
            // TCP/IP port is created and the USB port is ignored.
            if (!string.IsNullOrEmpty(strNodeName) || !string.IsNullOrEmpty(strIpAddress))
            {
                // TCP/IP アドレスポートの追加
                printerPort = PrtDrvHandler.AddTcpIpPort(strNodeName, strIpAddress, portName);
            }
            else if (!string.IsNullOrEmpty(strUsbPort))
            {
                printerPort = strUsbPort;
            }
            else
            {
                // With no port at all, nothing is installed and false is returned.
                bRet = false;
            }

            if (bRet)
            {
                ConfigFile cfgFile = new ConfigFile();
                BrMfInfo mfInfo = new BrMfInfo(strModelName, strNodeName, strIpAddress ,portName);

                string driverName = string.Empty;
                string packagePath = string.Empty;
                string displayName = string.Empty;
                string shareNameSet = string.Empty;

                // Only the network path installs the PCL printer. The USB path instead looks for a
                // printer that already uses the PCL driver on that port.
                if (!String.IsNullOrEmpty(strNodeName) || !String.IsNullOrEmpty(strIpAddress))
                {
                    //PCLドライバ
                    driverName = cfgFile[strModelName, "PCLDrvName"];
                    packagePath = cfgFile["Common", "PCL_PATH"];
                    if (!string.IsNullOrEmpty(driverName) && !string.IsNullOrEmpty(packagePath))
                    {
                        // An empty entry or share name falls back to the driver name; otherwise
                        // the given names are used unchanged. The later drivers add a suffix so
                        // that their names differ from this one.
                        displayName = string.IsNullOrEmpty(strEntryName) ? driverName : strEntryName;
                        shareNameSet = string.IsNullOrEmpty(strShareName) ? driverName : strShareName;

                        displayName = InstallPrinterDriver.InstallPrinter(driverName, packagePath, displayName, shareNameSet, bShared, printerPort);
                        if (!string.IsNullOrEmpty(displayName))
                        {
                            if (bDefaultPrinter)
                            {
                                PrtDrvHandler.SetDefaultPrinter(displayName);
                            }
                            mfInfo.WriteStringValue("PrinterName", displayName);
                        }
                        else
                        {
                            // A PCL failure is recorded, but the XPS, PS and Fax steps still run.
                            bRet = false;
                        }
                    }
                }
                else
                {
                    driverName = cfgFile[strModelName, "PCLDrvName"];
                    PrtDrvHandler.PRINTER_INFO_2[] printer; 
                    printer= PrtDrvHandler.EnumLocalPrinters();
                    for (int i = 0; i < printer.Length; i++)
                    {
                        // A match needs the same driver and port, compared ignoring case, and a
                        // non-empty printer name. Only the first match becomes the default; when
                        // the flag is off, the loop finishes without any effect.
                        if (string.Equals(printer[i].pDriverName, driverName, StringComparison.OrdinalIgnoreCase) && string.Equals(printer[i].pPortName, strUsbPort, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(printer[i].pPrinterName))
                        {
                            if (bDefaultPrinter)
                            {
                                PrtDrvHandler.SetDefaultPrinter(printer[i].pPrinterName);
                                break;
                            }
                        }
                    }
                }

                // The XPS result is not checked, so an XPS failure never changes the return value.
                if (InstallPrinterDriver.IsWin8Over())
                {
                    //XPSドライバ
                    driverName = cfgFile[strModelName, "XPSDrvName"];
                    packagePath = cfgFile["Common", "XPS_PATH"];
                    if (!string.IsNullOrEmpty(driverName) && !string.IsNullOrEmpty(packagePath))
                    {
                        // For entry name "Office", the XPS printer becomes "Office XPS". Without
                        // an entry name, both the display name and the share name are the bare
                        // driver name.
                        displayName = string.IsNullOrEmpty(strEntryName) ? driverName : strEntryName + " XPS";
                        shareNameSet = string.IsNullOrEmpty(strShareName) ? driverName : strShareName + " XPS";
                        InstallPrinterDriver.InstallPrinter(driverName, packagePath, displayName, shareNameSet, bShared, printerPort);
                    }
                }
                // PSドライバ
                driverName = cfgFile[strModelName, "PSDrvName"];
                // The package folder is PS_PATH, then "64" or "32" by OS bitness, then the
                // language name. For example, PS_PATH "C:\Drv\PS" on 64-bit Windows with language
                // name L gives "C:\Drv\PS\64\L".
                packagePath = Path.Combine(cfgFile["Common", "PS_PATH"], (Environment.Is64BitOperatingSystem ? "64" : "32"), LangInformation.GetLangName());
                if (!string.IsNullOrEmpty(driverName) && !string.IsNullOrEmpty(packagePath))
                {
                    displayName = string.IsNullOrEmpty(strEntryName) ? driverName : strEntryName + " PS emulate";
                    shareNameSet = string.IsNullOrEmpty(strShareName) ? driverName : strShareName + " PS emulate";

                    displayName = InstallPrinterDriver.InstallPrinter(driverName, packagePath, displayName, shareNameSet, bShared, printerPort);

                    if (!string.IsNullOrEmpty(displayName))
                    {
                        mfInfo.WriteStringValue("PSPrinterName", displayName);
                    }
                    else
                    {
                        bRet = false;
                    }
                }

                // Faxドライバ
                driverName = cfgFile[strModelName, "FAXDrvName"];
                packagePath = cfgFile["Common", "FAX_PATH"];
                if (!string.IsNullOrEmpty(driverName) && !string.IsNullOrEmpty(packagePath))
                {
                    displayName = string.IsNullOrEmpty(strEntryName) ? driverName : strEntryName + " Fax";

                    // The Fax printer is never shared and gets no share name.
                    displayName = InstallPrinterDriver.InstallPrinter(driverName, packagePath, displayName, null, false, printerPort);
                    if (!string.IsNullOrEmpty(displayName))
                    {
                        mfInfo.WriteStringValue("FAXTXName", displayName);
                        // These driver data values are written only after a successful Fax
                        // install, keyed by its display name: the model's IF key, A3 set to 0, and
                        // a broadcast limit of 50.
                        PrtDrvHandler.SetPrinterDriverDataRegString(displayName, "IniSection", mfInfo.ModelIFKey);
                        PrtDrvHandler.SetPrinterDriverDataRegInt(displayName, "A3", 0);
                        PrtDrvHandler.SetPrinterDriverDataRegInt(displayName, "MaximumNumberOfBroadcasting", 50);
                    }
                    else
                    {
                        bRet = false;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// プリンタドライバインストール機能クラス (Win8以降かどうか)
        /// </summary>
        public static bool IsWin8Over()
        {
            bool ret = false;

            OperatingSystem os = Environment.OSVersion;
            // Windows 8 is version 6.2, so 6.1 gives false, while 6.2, 6.3 and any major version
            // above 6 give true.
            if ((os.Version.Major > 6) || ((os.Version.Major == 6) && (os.Version.Minor >= 2)))
            {
                ret = true;
            }
            return ret;
        }


        /// <summary>
        /// プリンタドライバインストール機能クラス
        /// </summary>
        /// <param name="driverName">プリンタドライバ名</param>
        /// <param name="packagePath">インストレーションフォルダへのパス</param>
        /// <param name="entryName">プリンタの表示名</param>
        /// <param name="sharedPrinter">共有プリンタ設定を有効にするかのフラグ</param>
        /// <param name="printerPort">ポート名</param>
        /// <returns>プリンタの表示名</returns>
        public static string InstallPrinter(String driverName, String packagePath, String entryName, String shareName, bool sharedPrinter, string printerPort)
        {
            // Stays null when adding or renaming fails, so callers test the result for empty to
            // detect failure.
            string retEntryName = null;

            // ドライバの表示名をプリンタに登録されている表示名を比較する
            List<string> paramEntryNameList = PrtDrvHandler.GetEntryNames(driverName, printerPort);

            // No printer exists yet for this driver and port, so the INF file is taken from the
            // package folder and a new printer is added.
            if(paramEntryNameList.Count == 0)
            {
                //Cabインストレーションパッケージのパス +  ドライバが格納される INF ファイルの名前でインストレーションパッケージを用意
                DriverPackage driverPackage = new DriverPackage(packagePath);
                string infFilePath = driverPackage.GetInfFilePath();

                entryName = PrtDrvHandler.AddPrinter(infFilePath, driverName, printerPort, entryName, sharedPrinter, shareName);
                if (!String.IsNullOrEmpty(entryName))
                {
                    retEntryName = entryName;
                }
            }
            else
            {
                // Only the first existing entry is considered. If its name already equals the
                // wanted one, ignoring case, nothing is changed.
                if (string.Compare(paramEntryNameList[0], entryName, true) == 0)
                {
                    retEntryName = entryName;
                }
                else
                {
                    // Otherwise the existing printer is renamed rather than a second one being
                    // added. The wanted name is returned only if the rename succeeded.
                    if (PrtDrvHandler.SetPrinterEntryName(paramEntryNameList[0], entryName))
                    {
                        retEntryName = entryName;
                    }
                }
            }

            return retEntryName;
        }
    }
}
