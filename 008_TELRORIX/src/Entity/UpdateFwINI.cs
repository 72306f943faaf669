/*
 * Firmware update record for one driver and port, with last update time, current user and an
 * updating flag; the shared Instance keeps more records in its UpdateFW list.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class UpdateFwINI
    {
        private static UpdateFwINI m_instance;
        public static UpdateFwINI Instance
        {
            get { return m_instance ?? (m_instance = new UpdateFwINI()); }
        }

        public string DriverName { get; set; }
        public string PortName { get; set; }
        public string LastTimeUpdate { get; set; }
        public string CurrentUser { get; set; }
        public bool IsUpdating { get; set; }
        public List<UpdateFwINI> UpdateFW = new List<UpdateFwINI>();
    }
}
