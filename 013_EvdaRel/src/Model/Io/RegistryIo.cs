/*
 * Reads one value from a fixed hive, view and subkey path set at construction. Each Load opens and
 * closes the base key and the subkey again, so no registry handle stays open between calls.
 */
using Microsoft.Win32;

namespace EvdaRel.Model.Io
{
    /// <summary>
    /// 指定したハイブ・ビューのキー配下の値を読む。キーまたは値がなければ null。
    /// </summary>
    public class RegistryIo
    {
        private readonly RegistryHive _hive;
        private readonly string _keyPath;
        private readonly RegistryView _view;

        public RegistryIo(RegistryHive hive, string keyPath, RegistryView view)
        {
            _hive = hive;
            _keyPath = keyPath;
            _view = view;
        }

        public object Load(string valueName)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(_hive, _view))
            using (var key = baseKey.OpenSubKey(_keyPath))
            {
                // OpenSubKey gives null for a missing subkey, and the null-conditional call then
                // returns null instead of throwing; GetValue also gives null for a missing value
                // name.
                return key?.GetValue(valueName);
            }
        }
    }
}
