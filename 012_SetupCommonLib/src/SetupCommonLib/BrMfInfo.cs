/*
 * Stores per-device values under a fixed HKLM base key, in a subkey named after the model and the
 * device's connection. The constructor derives that subkey name once with DetectKey and keeps it
 * for the object's lifetime. WriteStringValue and WriteIntValue write through HandleRegistry,
 * first in the process's default registry view and, on a 64-bit OS, again in the 64-bit view, so
 * 32-bit and 64-bit readers both find the value.
 */
namespace SetupCommonLib
{
    using System;

    /// <summary>
    /// BrMfInfoクラス
    /// </summary>
    public class BrMfInfo
    {
        /// <summary>
        /// 定数クラス
        /// </summary>
        private static class InConstants
        {
            /// <summary>
            /// BrMfInfo登録用レジストリのキー文字列
            /// </summary>
            public const string REG_KEY_BRMFINFO = @"SOFTWARE\Brother\Brother MFL-Pro\BrMfInfo";
        }

        /// <summary>
        /// BrMfInfoオープンクラス定数
        /// </summary>
        public static class OpenConstants
        {
            /// <summary>
            /// モデル名格納用レジストリ
            /// </summary>
            public const string REG_NAME_MODELNAME = "ModelName";

            /// <summary>
            /// ノード名格納用レジストリ
            /// </summary>
            public const string REG_NAME_NODENAME = "NodeName";

            /// <summary>
            /// USBポート名格納用レジストリ
            /// </summary>
            public const string REG_NAME_USBPPORT = "UsbPort";

            /// <summary>
            /// プリンタドライバ名格納用レジストリ
            /// </summary>
            public const string REG_NAME_PRINTERNAME = "PrinterName";

            /// <summary>
            /// PSプリンタドライバ名格納用レジストリ
            /// </summary>
            public const string REG_NAME_PSPRINTERNAME = "PSPrinterName";

            /// <summary>
            /// FAXドライバ名格納用レジストリ
            /// </summary>
            public const string REG_NAME_FAXTXNAME = "FAXTXName";

            /// <summary>
            /// IPアドレス格納用レジストリ
            /// </summary>
            public const string REG_NAME_IPADDRESS = "IpAddress";

            /// <summary>
            /// ネットワークスキャンハードウェアID格納用レジストリ
            /// </summary>
            public const string REG_NAME_NETSCN_HARDWAREID = "NetScnHardwareID";

            /// <summary>
            /// PC-FAX 送信ダイヤル選択ディレクトリ格納用レジストリ
            /// </summary>
            public const string REG_NAME_PCFAXTXDIAL_PATH = "PCFaxTxDialPath";

            /// <summary>
            /// USBプロダクトID格納用レジストリ
            /// </summary>
            public const string REG_NAME_USBPID = "USBPID";

            /// <summary>
            /// WinUSB用格納用レジストリ
            /// </summary>
            public const string REG_NAME_WINUSB = "WinUSB";

            /// <summary>
            /// プリンタドライバ名格納用(インストーラ用)レジストリ
            /// </summary>
            public const string REG_NAME_PRTDRVNAME = "PrinterDrvName";

            /// <summary>
            /// 会社名格納用(フォルダ名格納用)レジストリ
            /// </summary>
            public const string REG_NAME_COMPANYFOLDERNAME = "CompanyFolderName";
        }

        //----
        // フィールド
        private string FModelIFKey;

        //----
        // 空のコンストラクタの定義は禁止
        public BrMfInfo(string modelName, string nodeName, string ipAddress, string portName)
        {
            // The key is fixed at construction; a different model, node, address or port needs a
            // new instance.
            this.FModelIFKey = this.DetectKey(modelName, nodeName, ipAddress, portName);
        }

        /// <summary>
        /// MFドライバ登録用レジストリキー文字列
        /// </summary>
        public string ModelIFKey
        {
            get
            {
                return this.FModelIFKey;
            }
        }

        /// <summary>
        /// 文字列を指定の登録用レジストリのフルパスに保存する
        /// </summary>
        /// <param name="name">レジストリ名</param>
        /// <param name="value">レジストリ値</param>
        public void WriteStringValue(string name, string value)
        {
            // The value goes into base key\ModelIFKey, which CreateSubKey makes if missing; for
            // example, model "M" with port "P1" writes under base key\M_P1.
            string subkey = InConstants.REG_KEY_BRMFINFO + "\\" + this.FModelIFKey;
            HandleRegistry.SetLocalMachineRegistryValue(subkey, name, value);

            // (x64 OS の場合) 64bitレジストリにも保存する
            if (Environment.Is64BitOperatingSystem)
            {
                // For a 32-bit process the first write lands in the WOW64-redirected view, so this
                // second write places the value in the native 64-bit view; for a 64-bit process
                // both writes hit the same key.
                HandleRegistry.SetLocalMachineRegistryValue64(subkey, name, value);
            }
        }

        /// <summary>
        /// 整数値を指定の登録用レジストリのフルパスに保存する
        /// </summary>
        /// <param name="name">レジストリ名</param>
        /// <param name="value">レジストリ値</param>
        public void WriteIntValue(string name, int value)
        {
            // Same subkey as WriteStringValue; the int is passed through the generic setter, so
            // the registry stores it as a DWORD.
            string subkey = InConstants.REG_KEY_BRMFINFO + "\\" + this.FModelIFKey;
            HandleRegistry.SetLocalMachineRegistryValue(subkey, name, value);

            // (x64 OS の場合) 64bitレジストリにも保存する
            if (Environment.Is64BitOperatingSystem)
            {
                HandleRegistry.SetLocalMachineRegistryValue64(subkey, name, value);
            }
        }

        /// <summary>
        /// 指定パラメータから、 MFドライバ管理用のユニークなキーであるModelIFKeyを生成
        /// </summary>
        /// <param name="modelName">モデル名</param>
        /// <param name="nodeName">ノード名</param>
        /// <param name="ipAddress">IPアドレス名</param>
        /// <param name="portName">ポート名</param>
        /// <returns></returns>
        private string DetectKey(string modelName, string nodeName, string ipAddress, string portName)
        {

            // モデル名は必ず必要だ
            string modelIFKey = modelName;

            // ノード名、もしくはIPアドレスがないと通信できないので設定しない
            if (string.IsNullOrEmpty(nodeName) == false || string.IsNullOrEmpty(ipAddress) == false)
            {
                // ポート名があれば、それを付加
                if (string.IsNullOrEmpty(portName) == false)
                {
                    // Port name takes priority over node name, which takes priority over address.
                    // Model "M" with port "P1" gives "M_P1", with only node "N" gives "M_N", and
                    // with only an address gives "M_" plus that address. Without node and address
                    // the key is just "M", even if a port is given.
                    modelIFKey += ("_" + portName);
                }
                else if (string.IsNullOrEmpty(nodeName) == false)
                {
                    modelIFKey += ("_" + nodeName);
                }
                else if (string.IsNullOrEmpty(ipAddress) == false)
                {
                    modelIFKey += ("_" + ipAddress);
                }
            }

            return modelIFKey;
        }
    }
}
