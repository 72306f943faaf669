/*
 * Pairs one device ID string with an array of hardware ID strings.
 */
namespace TELRORIX.Entity
{
    public class PNPUSB
    {
        public string pnpDeviceID { get; set; }
        public string[] hardWareID { get; set; }
    }
}
