/*
 * Carries one printer's details for a firmware update: OS and model names, port, driver,
 * connection mode, USB, IPv4 and IPv6 addresses, service tag, firmware and model versions, and a
 * vendor DLL string.
 */
using System.Collections.Generic;


namespace TELRORIX.Entity
{
    public class UpdateFWInfomation
    {
        public string nameOS { set; get; }
        public string PrinterModelName { set; get; }
        public string portName { set; get; }

        public string driverName { set; get; }

        public string modeConnect { set; get; }

        public string usbPortAddress { set; get; }

        public string ipv6Address { set; get; }

        public string ipv4Address { set; get; }

        public string serviceTag { set; get; }

        public string firmwareVersion { set; get; }

        public string firmwareVersionStr { set; get; }

        public string modelVersion { set; get; }

        /// <summary>
        /// A public field, not a property, created empty so names can be added without a null
        /// check.
        /// </summary>
        public List<string> firmwareVersionNameList = new List<string>();

        public string vendorDLL { set; get; }
    }
}
