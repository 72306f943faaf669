/*
 * Reads model settings from ModelInfo.ini in the folder of the assembly containing this class. The
 * two-part indexer takes a section and a key, builds the file path on each access and delegates
 * the lookup to IniFile. OpenConstants lists the names callers pass in: the Common section with
 * package folder keys, and per-model keys read from a section named after the model.
 */
using System.IO;
using System.Reflection;

namespace SetupCommonLib
{
    public class ConfigFile
    {
        // ModelInfoファイルの読み書き用Configクラス

        /// <summary>
        /// 定数クラス
        /// </summary>
        private static class InConstants
        {
            /// <summary>
            /// モデル依存設定を記した設定ファイル名
            /// </summary>
            public const string MODELINFO_FILE_NAME = "ModelInfo.ini";
        }

        /// <summary>
        /// Configオープンクラス定数
        /// </summary>
        public static class OpenConstants
        {
            /// <summary>
            /// 共通セクション
            /// </summary>
            public const string SECTION_COMMON = "Common";

            /// <summary>
            /// ドライバファイル置き場-PCL
            /// </summary>
            public const string KEY_PCL_PATH = "PCL_PATH";

            /// <summary>
            /// ドライバファイル置き場-PS or XPS
            /// </summary>
            public const string KEY_PS_PATH = "PS_PATH";

            /// <summary>
            /// ドライバファイル置き場-PS or XPS
            /// </summary>
            public const string KEY_XPS_PATH = "XPS_PATH";

            /// <summary>
            /// ドライバファイル置き場-FAX
            /// </summary>
            public const string KEY_FAX_PATH = "FAX_PATH";

            /// <summary>
            /// ドライバファイル置き場-SCANNER
            /// </summary>
            public const string KEY_SCANNER_PATH = "SCANNER_PATH";

            /// <summary>
            /// ドライバファイル置き場-NETSCANSYS
            /// </summary>
            public const string KEY_NETSCANSYS_PATH = "NETSCANSYS_PATH";

            /// <summary>
            /// ドライバファイル置き場-Port
            /// </summary>
            public const string KEY_PORT_PATH = "PORT_PATH";

            /// <summary>
            /// ドライバ名-PCL
            /// </summary>
            public const string KEY_PCL_DRV_NAME = "PCLDrvName";

            /// <summary>
            /// ドライバ名-PS
            /// </summary>
            public const string KEY_PS_DRV_NAME = "PSDrvName";

            /// <summary>
            /// ドライバ名-XPS
            /// </summary>
            public const string KEY_XPS_DRV_NAME = "XPSDrvName";

            /// <summary>
            /// ドライバ名-FAX
            /// </summary>
            public const string KEY_FAX_DRV_NAME = "FAXDrvName";

            /// <summary>
            /// ドライバ名-SCANNER
            /// </summary>
            public const string KEY_SCN_DRV_NAME = "ScannerDrvName";

            /// <summary>
            /// プロダクトID
            /// </summary>
            public const string KEY_PRODUCTID = "ProductID";

            /// <summary>
            /// プリンタドライバ設定用マクロファイルの指定
            /// </summary>
            public const string KEY_PRINTTYPE = "PrintType";

            /// <summary>
            /// ステータスモニタ用設定ファイル
            /// </summary>
            public const string KEY_STSMON_INI = "BrStsModelIni";

            /// <summary>
            /// TWAINディレクトリ名
            /// </summary>
            public const string KEY_TWAINDIR = "TwainDir";

            /// <summary>
            /// TWAIN名称
            /// </summary>
            public const string KEY_TWAINNAME = "TwainName";
        }


        /// <summary>
        /// Read-only, with no setter, so this class never writes the file; each read builds a new
        /// path and IniFile, so edits made to the file between reads are seen.
        /// </summary>
        public string this[string section, string key]
        {
            get
            {
                // iniファイルから設定を取得
                string value = string.Empty;

                // GetExecutingAssembly is the assembly holding this class, so the file is looked
                // for beside that DLL or EXE regardless of the current directory.
                string FilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                               InConstants.MODELINFO_FILE_NAME);
                // iniファイルの存在チェックはReadingだけで良い！

                if (File.Exists(FilePath) == true)
                {
                    // A missing file gives an empty string. With the file present, IniFile also
                    // returns an empty string for an absent section or key, so callers cannot tell
                    // these cases apart.
                    var IniFile = new IniFile(FilePath);
                    value = IniFile[section, key];
                }

                return value;
            }
        }
    }
}
