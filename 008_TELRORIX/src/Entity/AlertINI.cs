/*
 * Plain alert records: per-printer settings kept as strings with a list of alert descriptions and
 * their last check times, and AlertCodeString pairing an alert code with its text and a warning
 * flag.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public class AlertINI
    {
        public string PrinterName { get; set; }
        public string IsShowSettingAlert { get; set; }
        public string AlertCount { get; set; }
        public List<AlertFileInformation> AlertFileInfor = new List<AlertFileInformation>();
    }

    public class AlertFileInformation
    {
        public string AlertDescription { get; set; }
        public string TimeLastCheck { get; set; }
    }

    public class AlertCodeString
    {
        public string AlertCode = "";
        public string AlertString = "";
        public bool IsWarning = false;
    }
}
