using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELRORIX.Common;

namespace RENTAVEX.Common
{
    /// <summary>
    /// Finds the plug-in folders under "Plugins" beside the program. Each plug-in says itself whether it
    /// supports a device (IsSupported), so every folder is offered for a model.
    /// </summary>
    public class PluginManager
    {
        private const string PLUGIN_FOLDER = "Plugins";
        private static PluginManager m_instance;

        public static PluginManager Instance
        {
            get { return m_instance ?? (m_instance = new PluginManager()); }
        }

        /// <summary>Names of the plug-in folders (relative to "Plugins") to load for the model.</summary>
        public List<string> LoadDLLPath(string modelName, PLUGIN_TYPE type)
        {
            try
            {
                string root = BRATEVEXUtility.GetCurrentPathApp(PLUGIN_FOLDER);
                if (!Directory.Exists(root))
                {
                    return new List<string>();
                }
                return Directory.GetDirectories(root).Select(Path.GetFileName).ToList();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return new List<string>();
            }
        }
    }
}
