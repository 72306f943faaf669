/*
 * Installs one network scanner driver from command-line switches and the model settings file.
 * InstallDriver reads the node name, IP address, model and port switches, and looks up the model's
 * package folders, driver name, product ID and TWAIN values through ConfigFile. It hands these to
 * ScnDrvHandler.InstallNetworkScannerDriver and, on success, records the returned hardware ID in
 * the registry through BrMfInfo. When neither a node name nor an IP address is given, nothing is
 * installed and the result is still true. The firewall call runs last on both paths and does not
 * change the result.
 */
namespace ScnDrvInst
{
    using System;
    using System.Reflection;
    using System.IO;
    using SetupCommonLib;
    using System.Runtime.InteropServices;

    /// <summary>
    /// スキャナードライバインストールクラス
    /// </summary>
    public class InstallScannerDriver
    {
        /// <summary>
        /// Imported native routine taking a port number, a type code and two ANSI string pointers,
        /// loaded from the relative library path in the attribute; InstallDriver calls it once,
        /// after the install attempt.
        /// </summary>
        [DllImport("THoop\\THoop.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool WindowsFirewallPortOpen(int portNumber, int openType, IntPtr entryName, IntPtr serviceName);

        /// <summary>
        /// インストール処理
        /// </summary>
        /// <returns>処理の成否</returns>
        public static bool InstallDriver()
        {
            bool result = false;

            // コマンドから情報を取得
            string nodeName = SetupCommonLib.CommandLine.GetCommandLineData(CommandLine.OpenConstants.CMD_NODENAME);
            string ipAddress = SetupCommonLib.CommandLine.GetCommandLineData(CommandLine.OpenConstants.CMD_IPADDRESS);
            string modelName = SetupCommonLib.CommandLine.GetCommandLineData(CommandLine.OpenConstants.CMD_MODELNAME);
            string portName = SetupCommonLib.CommandLine.GetCommandLineData(CommandLine.OpenConstants.CMD_PORTNAME);

            // ModelInfo.iniの情報を取得
            var config = new ConfigFile();

            // Both package folders are joined to the folder of the executing assembly, so the
            // Common section's SCANNER_PATH and NETSCANSYS_PATH entries are read as relative
            // folders; an absolute entry replaces the base, as Path.Combine does.
            string driverPackagePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                                 config[ConfigFile.OpenConstants.SECTION_COMMON, ConfigFile.OpenConstants.KEY_SCANNER_PATH]);

            string netScanSysPackagePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                                 config[ConfigFile.OpenConstants.SECTION_COMMON, ConfigFile.OpenConstants.KEY_NETSCANSYS_PATH]);

            // Every per-model value uses the /ModelName switch as its section, so an unknown model
            // gives empty strings; the driver name is ScannerDrvName with " LAN" appended.
            string driverName = config[modelName, ConfigFile.OpenConstants.KEY_SCN_DRV_NAME] + " LAN";
            string productID = config[modelName, ConfigFile.OpenConstants.KEY_PRODUCTID];
            string twainDir = config[modelName, ConfigFile.OpenConstants.KEY_TWAINDIR];
            string twainName = config[modelName, ConfigFile.OpenConstants.KEY_TWAINNAME];

            var hardwareID = string.Empty;
            var twainClass = string.Empty;

            // Either switch alone is enough to try a network install; BrMfInfo uses the same test
            // when it builds its registry key.
            if (string.IsNullOrEmpty(nodeName) == false || string.IsNullOrEmpty(ipAddress) == false)
            {
                result = ScnDrvHandler.InstallNetworkScannerDriver(
                                                        nodeName,
                                                        ipAddress,
                                                        driverPackagePath,
                                                        netScanSysPackagePath,
                                                        driverName,
                                                        productID,
                                                        twainDir,
                                                        twainName,
                                                        "1",    // enabeSkey
                                                        "1",    // enablePassword
                                                        string.Empty,    // skeyPcName,
                                                        string.Empty,    // skeyPassword
                                                        ref hardwareID,  // パススルー
                                                        ref twainClass);  // パススルー

                if (result == true)
                {
                    // BrMfInfoレジストリの登録
                    var mfInfo = new BrMfInfo(modelName, nodeName, ipAddress, portName);

                    mfInfo.WriteStringValue(BrMfInfo.OpenConstants.REG_NAME_NETSCN_HARDWAREID, hardwareID);

                    result = true;
                }
            }
            else
            {
                result = true;
            }

            //ファイアウォール
            int openType = 7;
            // The names are copied into unmanaged ANSI memory because the import takes raw
            // pointers; the call's return value is not read, so result comes only from the install
            // branch above.
            IntPtr entryName = Marshal.StringToHGlobalAnsi("Example Network Scanner");
            IntPtr serviceName = Marshal.StringToHGlobalAnsi("StiSvc");
            WindowsFirewallPortOpen(54925, openType, entryName, serviceName);
            return result;
        }
    }
}
