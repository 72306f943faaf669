/*
 * Installs a network scanner driver through native setup libraries and then prepares its TWAIN
 * folder. InstallNetworkScannerDriver runs a fixed sequence: stop the stisvc service, copy the
 * system files for the OS bitness into the system directory, and start the service again. It then
 * initializes the scanner setup library and installs the device with a compatible ID built from
 * the product ID. Next it passes the connection settings to the setup library, and finally it
 * renames the TWAIN folder and settings file for the reported scanner number. Only the device
 * install and the setting call decide the result; the other steps' results are not consulted.
 */
namespace ScnDrvInst
{
    using System;
    using System.Runtime.InteropServices;
    using System.IO;
    using System.Text;
    using SetupCommonLib;
    using System.ServiceProcess;

    /// <summary>
    /// スキャナドライバハンドラクラス
    /// </summary>
    public class ScnDrvHandler
    {
        //================================================================================
        // メンバ定義
        //================================================================================

        /// <summary>
        /// 定数クラス
        /// </summary>
        private static class InConstants
        {
            /// <summary>
            /// SHGetFolderPath関数のパラメータで使用する最大パス文字数
            /// </summary>
            public const int MAX_PATH = 256;
        }

        /// <summary>
        /// TCP/IP接続の場合、BrScnSetup_NetworkSetting関数のパラメータで使用する構造体
        /// </summary>
        public struct BRNETSCANSET
        {
            /// <summary>
            /// 1:IPアドレス指定, 2:ノード名指定
            /// </summary>
            public int dwIpMode;
            /// <summary>
            /// IPアドレス
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string szIpAddr;
            /// <summary>
            /// ノード名
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szNodeName;
            /// <summary>
            /// 予約(\0)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string szReserve;
            /// <summary>
            /// 0:無効, 1:有効
            /// </summary>
            public int dwEnableSKey;
            /// <summary>
            /// 0:無効, 1:有効
            /// </summary>
            public int dwEnablePass;
            /// <summary>
            /// SKEYの場合のPC名
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string szPcName;
            /// <summary>
            /// SKEYの場合のパスワード
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
            public string szPassWord;
            /// <summary>
            /// 予約(\0)
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            public string szReserve2;
            /// <summary>
            /// 0:IPシート非表示, 1:IPシート表示
            /// </summary>
            public int dwEnableIpSheet;
            /// <summary>
            /// 0:SKEYシート非表示, 1:SKEYシート表示
            /// </summary>
            public int dwEnableSkeySheet;
        }

        //================================================================================
        // インポート宣言
        //================================================================================

        /// <summary>
        /// スキャナライブラリのインポート宣言
        /// </summary>
        /// <returns>処理の成否</returns>
        [DllImport("NetScnSetup\\BrScnSet.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool BrScnSetup_Initialize();

        /// <summary>
        /// スキャナライブラリのインポート宣言
        /// </summary>
        /// <param name="brNss">BRNETSCANSET</param>
        /// <param name="scnNum">検出されたスキャナの数</param>
        /// <param name="twainClass">TWAINクラス名</param>
        /// <returns>HRESULT</returns>
        [DllImport("NetScnSetup\\BrScnSet.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BrScnSetup_NetworkSetting(IntPtr brNss,
                                                               out int scnNum,
                                                               [Out] StringBuilder twainClass);

        /// <summary>
        /// ネットワークスキャナインストールライブラリのインポート宣言
        /// </summary>
        /// <param name="compatiId">互換ID</param>
        /// <param name="drvPath">INFファイルへのフルパス</param>
        /// <param name="hardwareID">Hardware ID</param>
        /// <returns>HRESULT</returns>
        [DllImport("NetScanInstDll\\BrNsInst.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int InstallNetworkScanner(string compatiId, string drvPath, [Out] StringBuilder hardwareID);

        /// <summary>
        /// Turns off WOW64 file system redirection for the calling thread and stores the previous
        /// state in ptr; that stored value must be passed back to Wow64RevertWow64FsRedirection.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);

        /// <summary>
        /// Restores redirection from the value saved by the disable call; CopyNetScanSysFile pairs
        /// the two calls on a 64-bit OS.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);

        /// <summary>
        /// ネットワークスキャナドライバのインストール
        /// </summary>
        /// <param name="nodeName">ノード名</param>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="driverPackagePath">ドライバパッケージのパス</param>
        /// <param name="netScanSysPackagePath">BrSysMon.exe等のドライバパッケージのパス</param>
        /// <param name="driverName">ドライバ名</param>
        /// <param name="productID">プロダクトID</param>
        /// <param name="twainDir">TWAINディレクトリ</param>
        /// <param name="twainName">TWAIN名称</param>
        /// <param name="enabeSkey">SKEY機能を有効にするか</param>
        /// <param name="enablePassword">パスワードシートを表示するか</param>
        /// <param name="skeyPcName">SKEYで使用するPC名</param>
        /// <param name="skeyPassword">SKEYで使用するパスワード</param>
        /// <param name="hardwareID">Hardware ID (出力値)</param>
        /// <param name="twainClass">TWAINクラス名 (出力値)</param>
        /// <returns>インストールの成否</returns>
        public static bool InstallNetworkScannerDriver(string nodeName,
                                                       string ipAddress,
                                                       string driverPackagePath,
                                                       string netScanSysPackagePath,
                                                       string driverName,
                                                       string productID,
                                                       string twainDir,
                                                       string twainName,
                                                       string enabeSkey,
                                                       string enablePassword,
                                                       string skeyPcName,
                                                       string skeyPassword,
                                                       ref string hardwareID,
                                                       ref string twainClass)
        {
            // Stays false unless both the device install and the network setting call succeed.
            bool result = false;

            // ドライバインストール前のスキャナサービス停止
            StiServiceStop();

            // SysMonオフジェクトファイル群のコピー
            CopyNetScanSysFile(netScanSysPackagePath);

            // ドライバインストール後のスキャナサービス起動
            StiServiceStart();

            // スキャナ設定ライブラリの初期化
            BrScnSetup_Initialize();

            // ネットワークスキャナのインストール
            hardwareID = string.Empty;
            // A non-zero result from the install library leaves hardwareID empty and skips every
            // later step, so the caller gets false and an empty ID.
            var installRet = NetScanInstall(productID, driverPackagePath, out hardwareID);

            if (installRet == true)
            {
                twainClass = string.Empty;
                int scnNum = 0;

                // The setup library reports the TWAIN class name and a scanner number; that number
                // then picks the TWAIN folder suffix and the device name.
                if (ScnSetDllDisorganize(nodeName,
                                         ipAddress,
                                         enabeSkey,
                                         enablePassword,
                                         skeyPcName,
                                         skeyPassword,
                                         out twainClass,
                                         out scnNum) == true)
                {
                    // TWAIN用の設定
                    string twainPath;
                    // Runs only after a successful setting call, because the scanner number it
                    // uses comes from that call.
                    SetupTwainDriver(driverName,
                                     twainDir,
                                     twainName,
                                     scnNum,
                                     out twainPath);

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies each file directly inside the "64" or "32" subfolder of folderPath, chosen by OS
        /// bitness rather than process bitness, into the system directory, overwriting existing
        /// files. On a 64-bit OS redirection is turned off around the copy so a 32-bit process
        /// writes to the real system folder instead of the redirected one, then turned back on.
        /// </summary>
        private static void CopyNetScanSysFile(string folderPath)
        {
            string sourceDir = null;
            IntPtr OldValue = IntPtr.Zero;
            if (Environment.Is64BitOperatingSystem)
            {
                sourceDir = Path.Combine(folderPath, "64");
                Wow64DisableWow64FsRedirection(ref OldValue);
            }
            else
            {
                sourceDir = Path.Combine(folderPath, "32");
            }


            // Only top-level files are taken; subfolders under the bitness folder are not copied.
            string[] commonDllFile = Directory.GetFiles(sourceDir);
            foreach (var driversFile in commonDllFile)
            {
                // A file that cannot be copied is skipped and the loop continues with the next
                // one.
                try
                {
                    File.Copy(driversFile, Path.Combine(Environment.SystemDirectory, Path.GetFileName(driversFile)), true);
                }
                catch
                {
                }
            }

            if (Environment.Is64BitOperatingSystem)
                Wow64RevertWow64FsRedirection(OldValue);
        }
       

        /// <summary>
        /// ネットワークスキャナドライバのインストール
        /// </summary>
        /// <param name="productID">プロダクトID</param>
        /// <param name="driverPackagePath">ドライバパッケージのパス</param>
        /// <param name="hardwareID">Hardware ID (出力値)</param>
        /// <returns>インストールの成否</returns>
        private static bool NetScanInstall(string productID, string driverPackagePath, out string hardwareID)
        {
            bool result = false;
            // The compatible ID is the product ID with "&NETSCN" appended; for example, product ID
            // "0123" becomes "0123&NETSCN".
            var compatID = productID + "&NETSCN";
            // Buffer of 256 characters that the library writes the hardware ID into.
            var sb = new StringBuilder(InConstants.MAX_PATH);
            int installRet = InstallNetworkScanner(compatID, driverPackagePath, sb);
            // Only exactly zero counts as success here, unlike the setting call below, which
            // accepts any non-negative code.
            if (installRet == 0)
            {
                // SUCCESS
                result = true;
                hardwareID = sb.ToString();
            }
            else
            {
                // ERROR
                hardwareID = String.Empty;
            }

            return result;
        }

        /// <summary>
        /// スキャナ設定dllを使用してTWAINクラス名の取得と、iniファイルへの記録
        /// </summary>
        /// <param name="nodeName">ノード名</param>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="enableSkey">SKEY機能を有効にするか</param>
        /// <param name="enablePassword">パスワードシートを表示するか</param>
        /// <param name="skeyPcName">SKEYで使用するPC名</param>
        /// <param name="skeyPassword">SKEYで使用するパスワード</param>
        /// <param name="twainClass">TWAINクラス名 (出力値)</param>
        /// <param name="scnNum">検出されたスキャナの数 (出力値)</param>
        /// <returns>処理の成否</returns>
        private static bool ScnSetDllDisorganize(string nodeName, string ipAddress, string enableSkey, string enablePassword, string skeyPcName, string skeyPassword, out string twainClass, out int scnNum)
        {
            bool result = false;

            // 構造体の初期化
            var newSt = new BRNETSCANSET();

            // Per the struct's field notes, mode 1 means address and mode 2 means node name, so a
            // node name wins over an address given with it.
            newSt.dwIpMode = (string.IsNullOrEmpty(nodeName)) ? 1 : 2;
            newSt.szNodeName = nodeName;
            newSt.szIpAddr = ipAddress;

            // Starts empty so the fixed-size field goes out as an empty string when the feature is
            // off or no PC name is given.
            newSt.szPcName = string.Empty;
            // Only the exact text "0" disables the feature; any other value, including empty or
            // null, enables it. InstallDriver passes "1" with an empty PC name, so dwEnableSKey is
            // 1 and szPcName stays empty.
            if (string.Compare(enableSkey, "0", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                newSt.dwEnableSKey = 0;
            }
            else
            {
                newSt.dwEnableSKey = 1;
                if (!string.IsNullOrEmpty(skeyPcName))
                {
                    newSt.szPcName = skeyPcName;
                }
            }

            newSt.szPassWord = string.Empty;
            // dwEnablePass becomes 1 only when the flag is not "0" and a password is given;
            // otherwise it keeps the struct default of 0. InstallDriver passes "1" with an empty
            // password, so it stays 0.
            if (string.Compare(enablePassword, "0", StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                newSt.dwEnablePass = 0;
            }
            else
            {
                if (!string.IsNullOrEmpty(skeyPassword))
                {
                    newSt.szPassWord = skeyPassword;
                    newSt.dwEnablePass = 1;
                }
            }

            // 値固定 IPシート、SKEYシートを表示
            newSt.dwEnableIpSheet = 1;
            newSt.dwEnableSkeySheet = 1;

            // Receives the TWAIN class name, up to the 256-character capacity.
            var twainClassString = new StringBuilder(InConstants.MAX_PATH);
            // The block size comes from the marshalled layout, where each ByValTStr field is a
            // fixed ANSI character array of its SizeConst length including the terminator; for
            // example, szIpAddr holds at most 16 characters and longer text is cut off.
            IntPtr pNs = Marshal.AllocHGlobal(Marshal.SizeOf(newSt));
            try
            {
                // fDeleteOld is false because the block is freshly allocated and holds no earlier
                // structure to release.
                Marshal.StructureToPtr(newSt, pNs, false);
                // Success is reported only when the returned HRESULT is not a failure code. If the
                // native side does not set scnNum, it is left at 0.
                int settingRet = BrScnSetup_NetworkSetting(pNs, out scnNum, twainClassString);
                twainClass = twainClassString.ToString();

                result = (settingRet >= 0);
            }
            finally
            {
                // Runs even if the native call throws, so the unmanaged block is released on every
                // path.
                Marshal.FreeHGlobal(pNs);
            }

            return result;
        }

        /// <summary>
        /// TWAINドライバのセットアップ
        /// </summary>
        /// <param name="driverName">ドライバ名</param>
        /// <param name="twainDir">TWAINディレクトリ</param>
        /// <param name="twainName">TWAIN名称</param>
        /// <param name="scnNum">検出されたスキャナの数</param>
        /// <param name="twainPath">TWAINディレクトリのパス (出力値)</param>
        private static void SetupTwainDriver(string driverName, string twainDir, string twainName, int scnNum, out string twainPath)
        {
            // ステータスモニタに表示するドライバ名称
            string deviceName = driverName;
            // A number above 1 appends " #" and the number, so "ABC LAN" with number 2 becomes
            // "ABC LAN #2"; 0 or 1 keeps the plain name.
            if (scnNum > 1)
            {
                // 2台以上インストールする場合は、 " #番号" を附加する。
                deviceName += " #" + scnNum;
            }

            // TWAINのインストール先ディレクトリの作成
            string dirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), twainDir, (twainName + "N"));
            // The folder is the Windows folder plus twainDir plus twainName+"N", and the file
            // inside is "TW"+twainName+"N.ini"; twainDir "Twain" and twainName "XY" give
            // ...\Twain\XYN\TWXYN.ini.
            string iniPath = Path.Combine(dirPath, "TW" + twainName + "N.ini");

            if (File.Exists(iniPath) == true)
            {
                // Scanner number 1 keeps the names already in the file. Any other number,
                // including 0, gets TwdsName set to "TW-" plus the device name and StiName set to
                // the device name; exceptions from the rewrite are swallowed.
                if (scnNum != 1)
                {
                    try
                    {
                        // TWAIN用設定ファイルの書き換え
                        var iniFile = new IniFile(iniPath);
                        iniFile["General", "TwdsName"] = ("TW-" + deviceName);
                        iniFile["General", "StiName"] = deviceName;
                    }
                    catch
                    {
                    }
                }
            }

            // The folder is renamed with the scanner number appended, so ...\XYN becomes ...\XYN2
            // for number 2; twainPath reports the new path.
            string scanTwainDir = dirPath + scnNum.ToString();
            twainPath = scanTwainDir;

            // The old folder is deleted together with its contents. If the delete fails, it fails
            // silently and the following Move then fails too.
            if (Directory.Exists(scanTwainDir) == true)
            {
                try
                {
                    // 既存のフォルダを削除
                    Directory.Delete(scanTwainDir, true);
                }
                catch
                {
                }
            }

            // A failed move, such as when the source folder does not exist, is swallowed and
            // leaves the folders as they were.
            try
            {
                Directory.Move(dirPath, scanTwainDir);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stiサービスの停止
        /// </summary>
        /// <returns></returns>
        private static bool StiServiceStop()
        {
            // Returns false when the service cannot be queried or stopped. The stop waits up to
            // one minute for the Stopped state, and a timeout also ends in the catch.
            bool result = true;
            try
            {
                ServiceController sc = new ServiceController("stisvc");
                if (sc == null)
                {
                    return false;
                }

                // Only a running or pending service gets a Stop request, so a second call finds it
                // stopped and returns true.
                if (sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 1, 0));
                }

            }
            catch
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// Stiサービスの起動
        /// </summary>
        /// <returns></returns>
        private static bool StiServiceStart()
        {
            // Starts the service only from the Stopped state and does not wait for it to reach
            // Running; in any other state it returns false without a start request.
            bool result = true;
            try
            {
                ServiceController sc = new ServiceController("stisvc");
                if (sc == null)
                {
                    return false;
                }

                if (sc.Status != ServiceControllerStatus.Stopped)
                {
                    // サービスが停止していなければ起動しない
                    return false;
                }

                sc.Start();
            }
            catch
            {
                return false;
            }

            return result;
        }
    }
}
