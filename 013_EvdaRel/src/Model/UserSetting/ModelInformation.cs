/*
 * Describes a supported scanner model loaded from XML: the WIA description substrings that
 * identify it, its model name, and the registry locations of its event-assignment and
 * configuration commands. CreateFromFile deserializes every top-level XML file in the Device
 * folder beside the executing assembly and returns the models that loaded. ShWiaDevice matches a
 * device's description against this list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using EvdaRel.Common;
using EvdaRel.Common.Log;
using EvdaRel.Model.Io;
using EvdaRel.Model.Io.Service;

namespace EvdaRel.Model.UserSetting
{
    [XmlRoot("ModelInformation")]
    public class ModelInformation
    {
        /// <summary>
        /// Serialized as a SupportedWiaDescription element with one WiaDescription child per
        /// string.
        /// </summary>
        [XmlArrayItem("WiaDescription")]
        [XmlArray("SupportedWiaDescription")]
        public List<string> WiaDescription { get; set; }
        
        public string ModelName { get; set; }
        
        public AssignEventCommandRegistry AssignEventCommandRegistry { get; set; }
        
        public ConfigParamCommandRegistry ConfigParamCommandRegistry { get; set; }

        public static List<ModelInformation> CreateFromFile()
        {
            List<ModelInformation> list = new List<ModelInformation>();

            string folderPath = GetCurrentPathApp("Device\\");
            // Only the folder's top level is searched, not its subfolders.
            FileData[] fileNames = FastDirectoryEnumerator.GetFiles(folderPath, @"*.xml", SearchOption.TopDirectoryOnly);
            
            foreach (FileData fileData in fileNames)
            {
                // folderPath ends with a separator, so plain concatenation gives, for example,
                // ...\Device\model.xml.
                string filePath = folderPath + fileData.Name;
                if (string.IsNullOrEmpty(filePath))
                {
                    throw new ArgumentException("filePath");
                }

                Logger.WriteInfo("ModelInformation.CreateFromFile: Start (filePath = {0})", filePath);
                try
                {
                    SerializedFileIo<ModelInformation> sirdOperator = new SerializedFileIo<ModelInformation>(filePath)
                    {
                        IsCrypted = false,
                        Serializer = new XmlStreamSerializer<ModelInformation>()
                    };
                    // Each file is read as plain, unencrypted XML.
                    list.Add(sirdOperator.Load());
                }
                catch (Exception ex)
                {
                    // A file that fails to load is logged and skipped, so the list may be shorter
                    // than the number of files, or empty.
                    Logger.WriteError(ex, "ModelInformation.CreateFromFile: Exception");
                }
            }

            return list;
        }

        private static string GetCurrentPathApp(string fileName)
        {
            string moduleName = string.Empty;
            string pathApp = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
            moduleName = Path.Combine(pathApp, fileName);

            return moduleName;
        }
    }

    public class AssignEventCommandRegistry
    {
        public RegistryInfo RegistryInfo { get; set; }
    }

    public class ConfigParamCommandRegistry
    {
        public RegistryInfo RegistryInfo { get; set; }
    }

    /// <summary>
    /// Key is a subkey path under HKLM, and Value is the name of the registry value holding a
    /// command line, as ShWiaDevice reads them.
    /// </summary>
    public class RegistryInfo
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
