/*
 * Lists plugin modules stored under a fixed key in the 32-bit view of HKEY_LOCAL_MACHINE,
 * producing one PluginUpdate per module. ReadPlugin walks two levels of subkeys. Each group subkey
 * name is Base64-decoded as UTF-8 to form the group id, and each module subkey beneath it yields a
 * record with a brace-wrapped module id and its "version" value. The two registry helpers log and
 * swallow exceptions and return empty results, so a missing key produces an empty list instead of
 * an error. A module id seen under several groups is reduced to the first record read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Microsoft.Win32;
using System.IO;
using IF;

namespace TELRORIX.Common
{
    /// <summary>
    /// Information plugin
    /// </summary>
    public class PluginUpdate
    {
        /// <summary>
        /// All three fields start as empty strings, but ReadPlugin can later set Version to null.
        /// </summary>
        public string GroupId = string.Empty;
        public string ModuleId = string.Empty;
        public string Version = string.Empty;
    }

    /// <summary>
    /// Read plugin information from registry
    /// </summary>
    public class PluginInfo
    {
        /// <summary>
        /// Path registry root
        /// </summary>
        private static string registryRoot = "SOFTWARE\\Torritix\\Torritix Printer Hub\\Plugins\\";
        /// <summary>
        /// Plugin reads do not use this view; GetSubRegistry and ReadRegistry always use the
        /// 32-bit view.
        /// </summary>
        public static RegistryView RegistryView = RegistryView.Default;

        /// <summary>
        /// Read plugin from registry
        /// </summary>
        public static List<PluginUpdate> ReadPlugin()
        {
            // temp gathers every module record, including repeats across groups, and dist receives
            // one record per distinct module id.
            List<PluginUpdate> temp = new List<PluginUpdate>();
            List<PluginUpdate> dist = new List<PluginUpdate>();
            try
            {
                var rootGroupIds = GetSubRegistry(registryRoot, TypeSubRegistry.SubKey);

                foreach (var rootGroupId in rootGroupIds)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(rootGroupId))
                            continue;

                        // Group subkey names hold Base64 text, so "QUJD" becomes group id "ABC". A
                        // name that is not valid Base64 throws here, and the inner catch skips
                        // only that group while the loop goes on with the others.
                        var groupId = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(rootGroupId));
                        var groupIdPath = Path.Combine(registryRoot, rootGroupId);
                        var moduleIds =  GetSubRegistry(groupIdPath, TypeSubRegistry.SubKey);
                        foreach (var moduleId in moduleIds)
                        {
                            PluginUpdate update = new PluginUpdate();
                            update.GroupId = groupId; 
                            // The doubled braces in the format string are literal, so a subkey "
                            // 1234 " is trimmed and becomes "{1234}".
                            update.ModuleId = string.Format("{{{0}}}", moduleId.Trim());
                            // If the "version" value is absent, GetValue returns null and Version
                            // becomes null. A non-string value makes the cast fail inside
                            // ReadRegistry, which then returns an empty string.
                            update.Version = ReadRegistry(Path.Combine(groupIdPath, moduleId), "version");
                            temp.Add(update);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogCtrl.WritelogError(ex);
                    }                
                }

                // GroupBy compares module ids with case-sensitive string equality. It keeps groups
                // in first-appearance order and keeps each group's elements in insertion order.
                var res = temp
                            .GroupBy(u => u.ModuleId)
                            .Select(grp => grp.ToList())
                            .ToList();
                foreach (var list in res)
                {
                    try
                    {
                        // A GroupBy group always holds at least one element, so list[0] is the
                        // first record read for that module id.
                        dist.Add(list[0]);
                    }
                    catch (Exception)
                    {
                    }
                }                
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return dist;
        }

        /// <summary>
        /// Read info
        /// </summary>
        private static string ReadRegistry(string root, string keyName)
        {
            string result = string.Empty;
            try
            {
                // The 32-bit view is opened explicitly, so on 64-bit Windows reads resolve under
                // WOW6432Node.
                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    // OpenSubKey opens the key read-only and gives null for a missing path, in
                    // which case the result stays empty.
                    using (RegistryKey registryKey = localKey.OpenSubKey(root))
                    {
                        if (registryKey != null)
                            result = (string)registryKey.GetValue(keyName);
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return result;
        }

        /// <summary>
        /// GET SUB REGISTRY
        /// </summary>
        private static IEnumerable<string> GetSubRegistry(string root, TypeSubRegistry type)
        {
            // An empty array as the default lets callers run foreach over the result without a
            // null check, even after a failure.
            string[] result = new string[] { };
            try
            {
                using (var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (var registryKey = localKey.OpenSubKey(root))
                    {
                        if (registryKey != null)
                        {
                            switch (type)
                            {
                                case TypeSubRegistry.SubKey:
                                    result = registryKey.GetSubKeyNames();
                                    break;
                                case TypeSubRegistry.SubValue:
                                    result = registryKey.GetValueNames();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return result;
        }
    }
}
