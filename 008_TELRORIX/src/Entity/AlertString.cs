/*
 * Holds the text, icon, link, identifier and show-me-how strings of one alert plus a warning flag,
 * with no logic of its own.
 */
namespace TELRORIX.Entity
{
    public class AlertString
    {
        public string alert_icon { get; set; }
        public string alert_text { get; set; }
        public string alert_link { get; set; }
        public string alert_id { get; set; }
        public string alert_code { get; set; }
        public string alert_showmehow { get; set; }
        public string alert_showmehow_id { get; set; }
        public bool isWarning { get; set; }
    }
}
