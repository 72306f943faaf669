/*
 * Looks up named switches of the form /Key=value in the process's command line; OpenConstants
 * collects the switch names the setup programs pass in.
 */
using System;
using System.Linq;

namespace SetupCommonLib
{
    public class CommandLine
    {
        /// <summary>
        /// Returns the text after the first "=" of the first argument that starts with targetKey,
        /// ignoring case; for "/NodeName", the argument "/nodename=SCAN01" gives "SCAN01". With no
        /// match the result is an empty string, not null.
        /// </summary>
        public static string GetCommandLineData(string targetKey)
        {
            // コマンドラインの引数をすべて取得して指定のKeyが付けられている値を返す
            // ex) setup.exe /Dllopen /ErrorLog=ErrMsg.txt ==> Return [ErrMsg.txt]

            string result = string.Empty;

            // プログラムの起動時コマンドライン引数を配列で取得する
            string[] CommandArg = System.Environment.GetCommandLineArgs();

            foreach (var arg in CommandArg)
            {
                // This is a prefix test, so "/NodeNameX=1" also matches "/NodeName"; the
                // executable path, which GetCommandLineArgs returns first, is tested like any
                // other argument.
                if (arg.StartsWith(targetKey, StringComparison.CurrentCultureIgnoreCase) == true &&
                    arg.Contains('=') == true)
                {
                    // Only the piece between the first and second "=" is kept, so "/Key=a=b"
                    // yields "a".
                    result = arg.Split(new char[] { '=' })[1];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// コマンドライン定義
        /// </summary>
        public static class OpenConstants
        {

            /// <summary>
            /// ノード名を含むコマンドライン
            /// </summary>
            public const string CMD_NODENAME = "/NodeName";

            /// <summary>
            /// IPアドレスを含むコマンドライン
            /// </summary>
            public const string CMD_IPADDRESS = "/IpAddress";

            /// <summary>
            /// USBポート名を含むコマンドライン
            /// </summary>
            public const string CMD_USBPORT = "/UsbPort";

            /// <summary>
            /// ポート名を含むコマンドライン
            /// </summary>
            public const string CMD_PORTNAME = "/PortName";

            /// <summary>
            /// モデル名を含むコマンドライン
            /// </summary>
            public const string CMD_MODELNAME = "/ModelName";

            /// <summary>
            /// エントリー名を含むコマンドライン
            /// </summary>
            public const string CMD_ENTRYNAME = "/EntryName";

            /// <summary>
            /// デフォルトプリンタの作成
            /// </summary>
            public const string CMD_DEFAULT_PRINTER = "/DefaultPrinter";

            /// <summary>
            /// 共有プリンタとして作成
            /// </summary>
            public const string CMD_SHARED_PRINTER = "/SharedPrinter";

            /// <summary>
            /// 共有名を含むコマンドライン
            /// </summary>
            public const string CMD_SHARENAME = "/ShareName";

            /// <summary>
            /// 言語を指定するコマンドライン
            /// </summary>
            public const string CMD_LANG = "/Lang";
        }
    }
}
