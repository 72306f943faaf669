/*
 * Wraps the Windows print spooler calls the installer uses: creating a Standard TCP/IP RAW port,
 * staging and installing a driver package, adding, finding and renaming local printers, and
 * writing PrinterDriverData values. AddTcpIpPort returns the port name that AddPrinter and
 * GetEntryNames take. AddPrinter returns the printer name by which SetPrinterEntryName and the
 * driver-data methods open the printer. Each public method opens its own spooler handle and closes
 * it before returning, so no handle is kept between calls. Failures are reported as null, false or
 * an empty result, without the Win32 error code.
 */
namespace PrtDrvInst
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// プリンタドライバハンドラクラス (印刷スプーラAPI)
    /// </summary>
    public class PrtDrvHandler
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
            /// These are the Win32 values of the same names, passed to the spooler calls below.
            /// </summary>
            public const int PRINTER_ENUM_LOCAL = 0x2;
            public const int SERVER_ACCESS_ADMINISTER = 0x1;
            public const int PRINTER_ALL_ACCESS = 0xF000C;
            public const uint PRINTER_ATTRIBUTE_SHARED = 0x8;
            public const uint PRINTER_ATTRIBUTE_LOCAL = 0x40;
            public const int REG_SZ = 1;
            public const int REG_DWORD = 4;
            public const int UPDP_SILENT_UPLOAD = 0x1;
            public const int ERROR_ALREADY_EXISTS = 183;
            public const int MAX_PATH = 260;
            /// <summary>
            /// TCP port 9100, the common port for RAW printing, is set on every port that
            /// AddTcpIpPort creates.
            /// </summary>
            public const int RAW_PORT_NUMBER = 9100;
        }

        /// <summary>
        /// プリンタ情報 (レベル2)
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PRINTER_INFO_2
        {
            /// <summary>
            /// The field order and types must follow the Win32 PRINTER_INFO_2 layout, because
            /// PtrToStructure and AddPrinter read the fields by position. The strings are
            /// marshalled as pointers to text.
            /// </summary>
            public string pServerName;
            public string pPrinterName;
            public string pShareName;
            public string pPortName;
            public string pDriverName;
            public string pComment;
            public string pLocation;
            public IntPtr pDevMode;
            public string pSepFile;
            public string pPrintProcessor;
            public string pDatatype;
            public string pParameters;
            public IntPtr pSecurityDescriptor;
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint cJobs;
            public uint AveragePPM;
        }

        /// <summary>
        /// OpenPrinterのアクセス指定
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct PRINTER_DEFAULTS
        {
            /// <summary>
            /// Callers set only DesiredAccess. A null datatype and a null devmode leave the
            /// printer's own defaults in place.
            /// </summary>
            public string pDatatype;
            public IntPtr pDevMode;
            public int DesiredAccess;
        }

        /// <summary>
        /// 標準TCP/IPポートモニタの "AddPort" に渡すポート情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct PORT_DATA_1
        {
            /// <summary>
            /// The inline buffer lengths must stay as declared, because cbSize is computed from
            /// this layout and the monitor reads fields by offset. The marshaler truncates strings
            /// that are longer than their buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string sztPortName;
            public int dwVersion;
            public int dwProtocol;
            public int cbSize;
            public int dwReserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
            public string sztHostAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sztSNMPCommunity;
            public int dwDoubleSpool;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string sztQueue;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string sztIPAddress;
            /// <summary>
            /// A ByValArray must supply the full declared length when marshalled, so AddTcpIpPort
            /// allocates an array of exactly this size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 540)]
            public byte[] Reserved;
            public int dwPortNumber;
            public int dwSNMPEnabled;
            public int dwSNMPDevIndex;
        }

        //================================================================================
        // インポート宣言
        //================================================================================

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, ref PRINTER_DEFAULTS pDefault);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// Sends a named command, here "AddPort", to a port monitor handle. The PORT_DATA_1 passed
        /// by reference is the input buffer.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "XcvDataW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool XcvData(IntPtr hXcv, string pszDataName, ref PORT_DATA_1 pInputData, int cbInputData, IntPtr pOutputData, int cbOutputData, out int pcbOutputNeeded, out int pdwStatus);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool EnumPrinters(int flags, string name, int level, IntPtr pPrinterEnum, int cbBuf, out int pcbNeeded, out int pcReturned);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int UploadPrinterDriverPackage(string pszServer, string pszInfPath, string pszEnvironment, int dwFlags, IntPtr hwnd, StringBuilder pszDestInfPath, ref int pcchDestInfPath);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int InstallPrinterDriverFromPackage(string pszServer, string pszInfPath, string pszDriverName, string pszEnvironment, int dwFlags);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr AddPrinter(string pName, int level, ref PRINTER_INFO_2 pPrinter);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetPrinter(IntPtr hPrinter, int level, IntPtr pPrinter, int cbBuf, out int pcbNeeded);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetPrinter(IntPtr hPrinter, int level, IntPtr pPrinter, int command);

        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int SetPrinterData(IntPtr hPrinter, string pValueName, int type, byte[] pData, int cbData);

        /// <summary>
        /// 通常使うプリンタに設定する
        /// </summary>
        /// <param name="pszPrinter">プリンタの表示名</param>
        /// <returns>設定の成否</returns>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string pszPrinter);

        //================================================================================
        // 公開メソッド
        //================================================================================

        /// <summary>
        /// 標準TCP/IPポートの追加 (既にあればそのまま使う)
        /// </summary>
        /// <param name="nodeName">ノード名</param>
        /// <param name="ipAddress">IPアドレス</param>
        /// <param name="portName">ポート名 (空なら "IP_" + アドレス)</param>
        /// <returns>ポート名 (失敗時はnull)</returns>
        public static string AddTcpIpPort(string nodeName, string ipAddress, string portName)
        {
            // An IP address takes priority over the node name as the host. For example, ipAddress
            // "" and nodeName "prn01" give host "prn01" and port name "IP_prn01".
            string hostAddress = string.IsNullOrEmpty(ipAddress) ? nodeName : ipAddress;
            string name = string.IsNullOrEmpty(portName) ? ("IP_" + hostAddress) : portName;

            var portData = new PORT_DATA_1();
            portData.sztPortName = name;
            portData.dwVersion = 1;
            portData.dwProtocol = 1;    // RAW
            // The marshalled size also goes to XcvData as the input length, so it must match the
            // structure that is actually sent.
            portData.cbSize = Marshal.SizeOf(typeof(PORT_DATA_1));
            portData.sztHostAddress = hostAddress;
            portData.Reserved = new byte[540];
            portData.dwPortNumber = InConstants.RAW_PORT_NUMBER;

            IntPtr hXcv;
            // The monitor needs administer access for AddPort. Without it OpenPrinter fails and
            // the method returns null.
            var defaults = new PRINTER_DEFAULTS { DesiredAccess = InConstants.SERVER_ACCESS_ADMINISTER };
            // The leading comma names the local server, and ",XcvMonitor" followed by a monitor
            // name opens that port monitor itself rather than a printer.
            if (OpenPrinter(",XcvMonitor Standard TCP/IP Port", out hXcv, ref defaults) == false)
            {
                return null;
            }

            int needed, status;
            bool result = XcvData(hXcv, "AddPort", ref portData, portData.cbSize, IntPtr.Zero, 0, out needed, out status);
            // The handle is closed before the result is checked, so it is released on every path
            // after a successful open.
            ClosePrinter(hXcv);

            // ERROR_ALREADY_EXISTS counts as success, so an existing port with that name is reused
            // as it is; its host and port number are not changed.
            return (result && (status == 0 || status == InConstants.ERROR_ALREADY_EXISTS)) ? name : null;
        }

        /// <summary>
        /// ローカルプリンタの一覧
        /// </summary>
        /// <returns>プリンタ情報の配列</returns>
        public static PRINTER_INFO_2[] EnumLocalPrinters()
        {
            int needed, returned;
            // This first call, with no buffer, only asks for the size; its false return is
            // expected and ignored. A needed value of 0 means there are no local printers.
            EnumPrinters(InConstants.PRINTER_ENUM_LOCAL, null, 2, IntPtr.Zero, 0, out needed, out returned);
            if (needed == 0)
            {
                return new PRINTER_INFO_2[0];
            }

            // The buffer holds the structures followed by the strings they point to, so it must
            // stay allocated until every entry has been copied out.
            IntPtr buffer = Marshal.AllocHGlobal(needed);
            try
            {
                if (EnumPrinters(InConstants.PRINTER_ENUM_LOCAL, null, 2, buffer, needed, out needed, out returned) == false)
                {
                    return new PRINTER_INFO_2[0];
                }

                var printers = new PRINTER_INFO_2[returned];
                int size = Marshal.SizeOf(typeof(PRINTER_INFO_2));
                for (int i = 0; i < returned; i++)
                {
                    // Entries lie back to back, so entry i starts at buffer + i * size; for
                    // example, i = 2 reads at twice the structure size. PtrToStructure copies the
                    // strings into managed strings, which is why the buffer can be freed while the
                    // array is returned.
                    printers[i] = (PRINTER_INFO_2)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(PRINTER_INFO_2));
                }
                return printers;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// 指定ドライバ・ポートのプリンタの表示名一覧
        /// </summary>
        /// <param name="driverName">プリンタドライバ名</param>
        /// <param name="portName">ポート名</param>
        /// <returns>表示名のリスト</returns>
        public static List<string> GetEntryNames(string driverName, string portName)
        {
            var entryNames = new List<string>();
            foreach (var printer in EnumLocalPrinters())
            {
                // Both names are compared without regard to case, so "IP_PRN01" and "ip_prn01"
                // count as the same port. Every matching printer is returned, and an empty list
                // means none matched.
                if (string.Equals(printer.pDriverName, driverName, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(printer.pPortName, portName, StringComparison.OrdinalIgnoreCase))
                {
                    entryNames.Add(printer.pPrinterName);
                }
            }
            return entryNames;
        }

        /// <summary>
        /// INFファイルからドライバをインストールしてプリンタを追加する
        /// </summary>
        /// <param name="infFilePath">INFファイルのパス</param>
        /// <param name="driverName">プリンタドライバ名</param>
        /// <param name="portName">ポート名</param>
        /// <param name="entryName">プリンタの表示名</param>
        /// <param name="sharedPrinter">共有プリンタにするか</param>
        /// <param name="shareName">共有名</param>
        /// <returns>プリンタの表示名 (失敗時はnull)</returns>
        public static string AddPrinter(string infFilePath, string driverName, string portName, string entryName, bool sharedPrinter, string shareName)
        {
            // A null or empty path, such as the one GetInfFilePath returns when it finds no INF
            // file, fails at once.
            if (string.IsNullOrEmpty(infFilePath))
            {
                return null;
            }

            // ドライバストアへ登録してからドライバをインストール
            var destInfPath = new StringBuilder(InConstants.MAX_PATH);
            // The length is passed in characters. The spooler uses it as the buffer size on input
            // and sets the path length on output.
            int cchDestInfPath = destInfPath.Capacity;
            // The upload copies the package into the driver store, and the install uses that store
            // copy from destInfPath rather than the original path. Both calls return 0 on success,
            // and || skips the install when the upload fails. A null server and a null environment
            // mean the local machine and its current environment.
            if (UploadPrinterDriverPackage(null, infFilePath, null, InConstants.UPDP_SILENT_UPLOAD, IntPtr.Zero, destInfPath, ref cchDestInfPath) != 0 ||
                InstallPrinterDriverFromPackage(null, destInfPath.ToString(), driverName, null, 0) != 0)
            {
                return null;
            }

            var info = new PRINTER_INFO_2();
            info.pPrinterName = entryName;
            info.pPortName = portName;
            info.pDriverName = driverName;
            // WinPrint and RAW are the print processor and datatype built into Windows.
            info.pPrintProcessor = "WinPrint";
            info.pDatatype = "RAW";
            // A shared printer gets 0x40 | 0x8 = 0x48. shareName is used only when sharedPrinter
            // is true.
            info.Attributes = InConstants.PRINTER_ATTRIBUTE_LOCAL;
            if (sharedPrinter)
            {
                info.pShareName = shareName;
                info.Attributes |= InConstants.PRINTER_ATTRIBUTE_SHARED;
            }

            // A null server adds the printer on the local machine. The printer exists once the
            // handle is non-zero, so the handle is only closed.
            IntPtr hPrinter = AddPrinter(null, 2, ref info);
            if (hPrinter == IntPtr.Zero)
            {
                return null;
            }
            ClosePrinter(hPrinter);
            // The requested name is returned; the name the spooler stored is not read back.
            return entryName;
        }

        /// <summary>
        /// プリンタの表示名を変更する
        /// </summary>
        /// <param name="oldEntryName">現在の表示名</param>
        /// <param name="newEntryName">新しい表示名</param>
        /// <returns>変更の成否</returns>
        public static bool SetPrinterEntryName(string oldEntryName, string newEntryName)
        {
            IntPtr hPrinter = OpenPrinterAllAccess(oldEntryName);
            if (hPrinter == IntPtr.Zero)
            {
                return false;
            }

            bool result = false;
            int needed;
            // This size query is expected to fail and only fills needed.
            GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out needed);
            // Math.Max keeps the allocation valid when the size query gives 0. In that case the
            // update below is skipped and false is returned.
            IntPtr buffer = Marshal.AllocHGlobal(Math.Max(needed, 1));
            IntPtr newInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PRINTER_INFO_2)));
            try
            {
                if (needed > 0 && GetPrinter(hPrinter, 2, buffer, needed, out needed))
                {
                    // The full current settings are copied out, so only the name changes when they
                    // are written back.
                    var info = (PRINTER_INFO_2)Marshal.PtrToStructure(buffer, typeof(PRINTER_INFO_2));
                    info.pPrinterName = newEntryName;
                    // StructureToPtr allocates native copies of the strings inside newInfo.
                    // DestroyStructure frees them after SetPrinter, and the block itself is freed
                    // in finally.
                    Marshal.StructureToPtr(info, newInfo, false);
                    // Command 0 applies the level-2 data as given, with no pause, resume or purge
                    // action.
                    result = SetPrinter(hPrinter, 2, newInfo, 0);
                    Marshal.DestroyStructure(newInfo, typeof(PRINTER_INFO_2));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(newInfo);
                Marshal.FreeHGlobal(buffer);
                ClosePrinter(hPrinter);
            }
            return result;
        }

        /// <summary>
        /// プリンタのドライバデータ (PrinterDriverData) に文字列を書く
        /// </summary>
        public static bool SetPrinterDriverDataRegString(string printerName, string valueName, string value)
        {
            // REG_SZ data is UTF-16 with the terminating null included in the length. For example,
            // "ON" becomes 3 characters, which is 6 bytes.
            return SetPrinterDriverData(printerName, valueName, InConstants.REG_SZ, Encoding.Unicode.GetBytes(value + "\0"));
        }

        /// <summary>
        /// プリンタのドライバデータ (PrinterDriverData) に整数を書く
        /// </summary>
        public static bool SetPrinterDriverDataRegInt(string printerName, string valueName, int value)
        {
            // BitConverter returns 4 bytes in the machine's byte order. For example, 1 becomes 01
            // 00 00 00 on little-endian hardware, which is the layout REG_DWORD uses.
            return SetPrinterDriverData(printerName, valueName, InConstants.REG_DWORD, BitConverter.GetBytes(value));
        }

        //================================================================================
        // 内部メソッド
        //================================================================================

        private static bool SetPrinterDriverData(string printerName, string valueName, int type, byte[] data)
        {
            IntPtr hPrinter = OpenPrinterAllAccess(printerName);
            if (hPrinter == IntPtr.Zero)
            {
                return false;
            }
            // SetPrinterData returns a Win32 error code rather than a bool, with 0 for success.
            // The value is stored under the printer's PrinterDriverData key.
            int ret = SetPrinterData(hPrinter, valueName, type, data, data.Length);
            ClosePrinter(hPrinter);
            return ret == 0;
        }

        private static IntPtr OpenPrinterAllAccess(string printerName)
        {
            IntPtr hPrinter;
            var defaults = new PRINTER_DEFAULTS { DesiredAccess = InConstants.PRINTER_ALL_ACCESS };
            // SetPrinter and SetPrinterData need full access. Callers test for IntPtr.Zero to
            // detect failure.
            return OpenPrinter(printerName, out hPrinter, ref defaults) ? hPrinter : IntPtr.Zero;
        }
    }
}
