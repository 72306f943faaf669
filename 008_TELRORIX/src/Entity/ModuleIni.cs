/*
 * Serializable description of one module: name and version keys with their values, latest and
 * display versions, button text, and a linked Module object in ModuleInXml.
 */
using System;

namespace TELRORIX.Entity
{
    [Serializable]
    public class ModuleIni
    {
        public string ModuleName { get; set; }
        public string ModuleNameValue { get; set; }
        public string ModuleVersion { get; set; }
        public string ModuleVersionValue { get; set; }
        public string ModuleLastVersionValue { get; set; }
        public string ModuleButtonContent { get; set; }
        public string ModuleVersionValueDisplay { get; set; }
        public string ModuleLastVersionValueDisplay { get; set; }
        public Module ModuleInXml { get; set; }
    }
}
