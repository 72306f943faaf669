/*
 * Firmware details for one device, held as public fields. Every string starts empty rather than
 * null, and essver, the only numeric field, starts at 0.
 */
namespace TELRORIX.Entity
{
    public class FirmwareInfo
    {
        public string DriverName = string.Empty;

        public string MacAdress = string.Empty;

        public string Port = string.Empty;

        public long essver = 0;

        public string mcuver = string.Empty;

        public string size = string.Empty;

        public string file = string.Empty;

        public string http = string.Empty;

        public string ftpsrv = string.Empty;

        public string ftpdir = string.Empty;

        public string ftpid = string.Empty;

        public string ftppass = string.Empty;

    }
}
