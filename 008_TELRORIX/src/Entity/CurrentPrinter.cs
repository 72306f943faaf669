/*
 * Plain data for one printer entry: two strings, four string lists and a timeout stored as text.
 * The lists are null until assigned.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class CurrentPrinter
    {
        public string SysOid { get; set; }

        public string SysOName { get; set; }

        public List<string> SysODriverName{ get; set; }

        public List<string> SysOExcludeDriverName { get; set; }

        public List<string> SysOPNPHardwareID { get; set; }

        public List<string> SysOScanName { get; set; }

        public string SysOSTimeOutUpdate { get; set; }

    }
}
