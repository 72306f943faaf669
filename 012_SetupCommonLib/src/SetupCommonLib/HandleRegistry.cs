/*
 * Wraps common HKEY_LOCAL_MACHINE operations: typed reads, writes, deletion of values and key
 * trees, listing of subkey and value names, and an existence check. Methods without a suffix use
 * Registry.LocalMachine, whose view follows the running process's bitness, so a 32-bit process
 * sees WOW64-redirected paths. Methods ending in 64 open HKLM explicitly in the 64-bit view. No
 * state is kept between calls.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace SetupCommonLib
{
    /// <summary>
    /// BrMfDrv レジストリ操作クラス
    /// </summary>
    public static class HandleRegistry
    {
        #region レジストリ 32bit OS 関連メソッド

        /// <summary>
        /// レジストリキーを指定して型指定した値を返します
        /// 
        /// 指定したキーへの値がない場合は、引数にT型で指定したデフォルト値が返る
        /// </summary>
        /// <param name="name">レジストリ名</param>
        /// <param name="key">レジストリキー</param>
        /// <returns>T型で指定したデフォルト値</returns>
        public static T GetLocalMachineRegistryValue<T>(string key, string name)
        {
            // Opened read-only; a missing key gives default(T).
            using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(key, false))
            {
                if (rkey != null)
                {
                    object obj = rkey.GetValue(name);
                    // A value of another type also gives default(T) instead of throwing: reading a
                    // DWORD as string returns null, and reading a missing value as int returns 0.
                    return (T)((obj is T) ? obj : default(T));
                }

                return default(T);
            }
        }

        /// <summary>
        /// 指定したキーにデータを設定する
        /// </summary>
        /// <typeparam name="T">T型で値を保存</typeparam>
        /// <param name="subkey">サブキー</param>
        /// <param name="name">保存名</param>
        /// <param name="value">レジストリ値</param>
        /// <returns>設定の成否を返す</returns>
        public static bool SetLocalMachineRegistryValue<T>(string subkey, string name, T value)
        {
            // CreateSubKey opens the key with write access and creates any missing levels of the
            // path; without rights to write under HKLM it throws rather than returning false.
            using (RegistryKey rkey = Registry.LocalMachine.CreateSubKey(subkey))
            {
                if (rkey != null)
                {
                    // The registry kind is inferred from the runtime type: a string is stored as
                    // REG_SZ and an int as REG_DWORD.
                    rkey.SetValue(name, value);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// サブキーと値の名前を指定してレジストリ内値を削除する
        /// </summary>
        /// <param name="subkey">サブキー</param>
        /// <param name="name">値の名前</param>
        /// <returns>削除の成否を返す</returns>
        public static bool DeleteLocalMachineRegistryValue(string subkey, string name)
        {
            // Opened writable because DeleteValue needs write access; a missing key returns false.
            using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(subkey, true))
            {
                if (rkey != null)
                {
                    // The one-argument DeleteValue throws when the value does not exist, so that
                    // case surfaces as an exception rather than false.
                    rkey.DeleteValue(name);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// サブキーと削除するキーを指定してレジストリキーを削除する
        /// </summary>
        /// <param name="subkey">サブキー</param>
        /// <param name="throwOnMissingSubKey">true : サブキーが見つからない場合は例外を送出する</param>
        /// <returns>削除の成否を返す</returns>
        public static bool DeleteLocalMachineRegistryKeyTree(string subkey, bool throwOnMissingSubKey = false)
        {
            try
            {
                // Removes the key and everything below it. With throwOnMissingSubKey false, a
                // missing key still counts as success; any exception, such as missing rights or a
                // missing key with the flag true, returns false.
                Registry.LocalMachine.DeleteSubKeyTree(subkey, throwOnMissingSubKey);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// レジストリキーを指定してサブキー名の一覧を返す
        /// 
        /// このキーにおいて、1階層下にあるサブキー名を列挙する
        /// </summary>
        /// <param name="name">レジストリ名</param>
        /// <param name="key">レジストリキー</param>
        /// <returns>サブキー名のリスト"highest/key_name/* sub_key_name"の*のところ</returns>
        public static List<string> EnumrateLocalMachineSubKeyNames(string key)
        {
            var sl = new List<string>();
            using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(key, false))
            {
                if (rkey != null)
                {
                    // Only names one level below the key; a missing key gives an empty list rather
                    // than null.
                    sl.AddRange(rkey.GetSubKeyNames());
                }
            }
            return sl;
        }

        /// <summary>
        /// サブキーと値の名前を指定して、値の一覧を返す
        /// </summary>
        /// <param name="subkey">サブキー</param>
        /// <returns>サブキーの中に保存されている値の名前</returns>
        public static List<string> EnumrateLocalMachineValueNames(string key)
        {
            var sl = new List<string>();
            using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(key, false))
            {
                if (rkey != null)
                {
                    // Names of values in the key itself; the unnamed default value, when set,
                    // appears as an empty string.
                    sl.AddRange(rkey.GetValueNames());
                }
            }
            return sl;
        }

        /// <summary>
        /// キー存在チェック
        /// </summary>
        /// <param name="key">存在チェックしたいキー</param>
        /// <returns>存在したらtrue</returns>
        public static bool CheckLocalMachineRegistryKeyExist(string key)
        {
            bool retVal = false;
            // A key that exists but cannot be opened for reading throws instead of returning
            // false.
            using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(key, false))
            {
                if (rkey != null)
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        #endregion

        #region レジストリ 64bit OS 関連メソッド

        /// <summary>
        /// レジストリキーを指定して型指定した値を返します
        /// 
        /// 指定したキーへの値がない場合は、引数にT型で指定したデフォルト値が返る
        /// </summary>
        /// <param name="key">レジストリキー</param>
        /// <param name="name">レジストリ名</param>
        /// <returns>T型で指定したデフォルト値</returns>
        public static T GetLocalMachineRegistryValue64<T>(string key, string name)
        {
            // RegistryView.Registry64 bypasses WOW64 redirection for a 32-bit process; on a 32-bit
            // OS it falls back to the normal view, so these methods run there too.
            using (RegistryKey rkey =
                RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                .OpenSubKey(key, false))
            {
                if (rkey != null)
                {
                    object obj = rkey.GetValue(name);
                    // Same type rule as the default-view read: a mismatch or missing value gives
                    // default(T).
                    return (T)((obj is T) ? obj : default(T));
                }

                return default(T);
            }
        }

        /// <summary>
        /// 指定したキーにデータを設定する
        /// </summary>
        /// <typeparam name="T">T型で値を保存</typeparam>
        /// <param name="subkey">サブキー</param>
        /// <param name="name">保存名</param>
        /// <param name="value">レジストリ値</param>
        /// <returns>設定の成否を返す</returns>
        public static bool SetLocalMachineRegistryValue64<T>(string subkey, string name, T value)
        {
            // Counterpart of SetLocalMachineRegistryValue in the 64-bit view; BrMfInfo calls both
            // so the value exists in each view.
            using (RegistryKey rkey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                                                 .CreateSubKey(subkey))
            {
                if (rkey != null)
                {
                    rkey.SetValue(name, value);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// サブキーと値の名前を指定してレジストリ内値を削除する
        /// </summary>
        /// <param name="subkey">サブキー</param>
        /// <param name="name">値の名前</param>
        /// <returns>削除の成否を返す</returns>
        public static bool DeleteLocalMachineRegistryValue64(string subkey, string name)
        {
            using (RegistryKey rkey =
                RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                .OpenSubKey(subkey, true))
            {
                if (rkey != null)
                {
                    // Throws like the default-view variant when the value is missing.
                    rkey.DeleteValue(name);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// サブキーと削除するキーを指定してレジストリキーを削除する
        /// </summary>
        /// <param name="subkey">サブキー</param>
        /// <param name="throwOnMissingSubKey">true : サブキーが見つからない場合は例外を送出する</param>
        /// <returns>削除の成否を返す</returns>
        public static bool DeleteLocalMachineRegistryKeyTree64(string subkey, bool throwOnMissingSubKey = false)
        {
            try
            {
                // Same success rule as DeleteLocalMachineRegistryKeyTree, applied to the 64-bit
                // view.
                RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)
                    .DeleteSubKeyTree(subkey, throwOnMissingSubKey);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
