using System;
using System.Collections.Generic;
using Microsoft.Win32;
using TELRORIX.Common;

namespace RENTAVEX.Common
{
    /// <summary>A registry value name and its value.</summary>
    public class KeyValue
    {
        public string Key { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Settings of the scan-button manager in one registry key: DefaultValue holds each value, first its
    /// default, then what LoadAllRegistry read; ApplyAllRegistry writes them back.
    /// </summary>
    public class ScanButtonManagerRegistry
    {
        private readonly RegistryHive m_Hive;
        private readonly string m_KeyPath;

        public List<KeyValue> DefaultValue { get; private set; }

        public ScanButtonManagerRegistry(RegistryHive hive, string keyPath, List<KeyValue> defaultValue)
        {
            m_Hive = hive;
            m_KeyPath = keyPath;
            DefaultValue = defaultValue;
        }

        /// <summary>Reads the values that the key holds (the others keep their defaults).</summary>
        public bool LoadAllRegistry()
        {
            try
            {
                using (RegistryKey root = RegistryKey.OpenBaseKey(m_Hive, RegistryView.Default))
                using (RegistryKey key = root.OpenSubKey(m_KeyPath))
                {
                    if (key != null)
                    {
                        foreach (KeyValue item in DefaultValue)
                        {
                            item.Value = key.GetValue(item.Key, item.Value);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        public bool ApplyAllRegistry()
        {
            try
            {
                using (RegistryKey root = RegistryKey.OpenBaseKey(m_Hive, RegistryView.Default))
                using (RegistryKey key = root.CreateSubKey(m_KeyPath))
                {
                    foreach (KeyValue item in DefaultValue)
                    {
                        key.SetValue(item.Key, item.Value);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }
    }
}
