/*
 * Last-check record for a printer, with date, update flag, community name and latest server
 * firmware version; the shared Instance can hold more records of the same type in its LastCheck
 * list.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class LastCheckINI
    {
        private static LastCheckINI m_instance;
        public static LastCheckINI Instance
        {
            get { return m_instance ?? (m_instance = new LastCheckINI()); }
        }

        public string PrinterID { get; set; }
        public string Date { get; set; }
        public string NeedUpdate { get; set; }
        public List<LastCheckINI> LastCheck = new List<LastCheckINI>();
        public string CommunityName { get; set; }
        public string LatestServerFWversionName { get; set; }
        public string LatestServerFWversion { get; set; }
    }
}
