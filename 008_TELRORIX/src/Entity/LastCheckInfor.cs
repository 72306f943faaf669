/*
 * Last-check values for one printer, kept as plain strings, including the date, a checked flag and
 * the latest server firmware version.
 */
namespace TELRORIX.Entity
{
    public class LastCheckInfor
    {
        public string updateDate { get; set; }
        public string isChecked { get; set; }
        public string communityName { get; set; }
        public string latestServerFWversionName { get; set; }
        public string latestServerFWversion { get; set; }
    }
}
