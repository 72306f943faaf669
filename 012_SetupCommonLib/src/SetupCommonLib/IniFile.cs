/*
 * Reads and writes a Windows INI file through the kernel32 private profile functions, for one file
 * path fixed at construction. The indexer gets or sets a single key, EnumKeyValues turns one
 * section into a key/value dictionary, and EnumSections lists the section names. Both list methods
 * read into a 4096-character unmanaged buffer and split its null-separated contents.
 */
namespace SetupCommonLib
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;

    public class IniFile
    {
        /// <summary>
        /// 定数クラス
        /// </summary>
        private static class InConstants
        {
            /// <summary>
            /// SHGetFolderPath関数のパラメータで使用する最大パス文字数
            /// </summary>
            public const int MAX_PATH = 256;

            /// <summary>
            /// GetPrivateProfileSection関数のパラメータで使用する最大パス文字数
            /// </summary>
            public const int MAX_SIZE = 4096;
        }

        /// <summary>
        /// Path handed to every profile call; the profile functions look up a path without a folder
        /// in the Windows directory, not the current directory.
        /// </summary>
        private string FFilePath;

        //--------
        /// <summary>
        /// iniファイルから値を取得する
        /// </summary>
        /// <param name="section">iniファイルのセクション名</param>
        /// <param name="key">KeyItem</param>
        /// <param name="value">取得する値</param>
        /// <param name="filepath">iniファイルからのフルパス</param>
        /// <returns></returns>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetPrivateProfileString(string lpApplicationName, string lpKeyName, string lpDefault, StringBuilder lpReturnedstring, int nSize, string lpFileName);


        /// <summary>
        /// iniファイルに指定したKeyの値を記録する
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">KeyItem</param>
        /// <param name="value">記録する値</param>
        /// <param name="filepath">iniファイルからのフルパス</param>
        /// <returns></returns>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpstring, string lpFileName);


        /// <summary>
        /// 指定したアプリケーションに関連付けられたセクションのキーと値をすべて取得します
        /// </summary>
        /// <param name="lpAppName">アプリケーション名</param>
        /// <param name="lpReturnedString">値を受け取るバッファ</param>
        /// <param name="nSize">バッファのサイズ</param>
        /// <param name="lpFileName">初期化ファイルのファイル名</param>
        /// <returns>コピーされたバイト数です</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern UInt32 GetPrivateProfileSection(string lpAppName, IntPtr lpReturnedString, int nSize, string lpFileName);


        /// <summary>
        /// 指定したファイル内の全セクションの名前をバッファにコピーします
        /// </summary>
        /// <param name="lpszReturnBuffer">セクション名を受け取るバッファ</param>
        /// <param name="nSize">バッファサイズ</param>
        /// <param name="lpFileName">初期化ファイルのファイル名</param>
        /// <returns>取得されたバイト数です</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern UInt32 GetPrivateProfileSectionNames(IntPtr lpszReturnBuffer, int nSize, string lpFileName);


        public IniFile(string filePath)
        {
            this.FFilePath = filePath;
        }


        public string this[string section, string key]
        {
            get
            {
                // Values are read into 256 characters, so a longer value comes back cut to 255
                // characters; a missing file, section or key gives the empty default.
                var sb = new StringBuilder(InConstants.MAX_PATH);

                GetPrivateProfileString(section, key, string.Empty, sb, sb.Capacity, this.FFilePath);

                return sb.ToString();
            }
            set
            {
                // Writes at once; WritePrivateProfileString creates the file, section or key as
                // needed, and its return value is not read.
                WritePrivateProfileString(section, key, value, this.FFilePath);
            }
        }


        public Dictionary<string, string> EnumKeyValues(string section)
        {
            var keyValues = new Dictionary<string, string>();

            // セクションに含まれる全てのキーを取得する為に、1セクションの最大サイズを使用する
            var sb = Marshal.AllocCoTaskMem(InConstants.MAX_SIZE * 2);

            // The return is the number of characters copied, not counting the final terminator; a
            // missing or empty section returns 0 and the dictionary stays empty.
            UInt32 reVal = GetPrivateProfileSection(section, sb, InConstants.MAX_SIZE, this.FFilePath);
            if (reVal != 0)
            {
                // バイト配列をUTF-16に変更　"\0"で区切られている
                var str = Marshal.PtrToStringAuto(sb, (int)reVal - 1).ToString();

                // The buffer holds pairs such as "a=1\0b=2\0\0" with a return of 8; reading 8 - 1
                // = 7 characters drops the last separator, giving "a=1\0b=2", which splits into
                // two entries.
                var pairs = str.Split(new char[] { '\0' });
                foreach (var item in pairs)
                {
                    // The key is the text before the first "=" and the value is everything after
                    // it, so "k=a=b" maps k to "a=b".
                    var key = item.Substring(0, item.IndexOf("="));
                    var value = item.Substring((item.IndexOf("=") + 1));

                    // ディクショナリ追加
                    keyValues.Add(key, value);
                }
            }

            // メモリ開放
            Marshal.FreeCoTaskMem(sb);

            return keyValues;
        }


        public List<string> EnumSections()
        {
            var sections = new List<string>();

            var sb = Marshal.AllocCoTaskMem(InConstants.MAX_SIZE * 2);

            // Uses the same buffer and length rule as EnumKeyValues, but yields section names
            // instead of key=value pairs; a file with no sections gives an empty list.
            UInt32 reVal = GetPrivateProfileSectionNames(sb, InConstants.MAX_SIZE, this.FFilePath);
            if (reVal != 0)
            {
                // バイト配列をUTF-16に変更　"\0"で区切られている
                var str = Marshal.PtrToStringAuto(sb, (int)reVal - 1).ToString();

                sections.AddRange(str.Split(new char[] { '\0' }));
            }

            // メモリ開放
            Marshal.FreeCoTaskMem(sb);

            return sections;
        }
    }
}
