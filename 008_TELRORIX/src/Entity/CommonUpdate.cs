/*
 * Serializable shared holder for a list of ModuleIni entries; Instance creates it on first access,
 * and Modules starts as null.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    [System.Serializable]
    public class CommonUpdate
    {
        private static CommonUpdate m_instance;
        public static CommonUpdate Instance
        {
            get { return m_instance ?? (m_instance = new CommonUpdate()); }
        }

        public List<ModuleIni> Modules { get; set; }
    }
}
