using RENTAVEX.Controller.DocHubManager;
using RENTAVEX.Entity;
using TELRORIX;
using TELRORIX.Common;

namespace RENTAVEX
{
    /// <summary>
    /// Process-wide shared user settings. CreateInstance is not locked, so two threads calling it
    /// first at the same time could each create an instance.
    /// </summary>
    public class DataMasterList
    {
        private static DataMasterList m_instance = null;
        /// <summary>
        /// Lazily created on first call; later calls return the same object.
        /// </summary>
        public static DataMasterList CreateInstance() { return m_instance ?? (m_instance = new DataMasterList()); }


        /// <summary>
        /// Default scanner of Masterscan user
        /// </summary>
        public Scanner m_DefaultScanner { get; set; }

        /// <summary>
        /// Display name provided by Masterscan API
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Is the current account in status of Enable or not ?
        /// </summary>
        public bool IsEnableStatus { get; set; }
    }
}
