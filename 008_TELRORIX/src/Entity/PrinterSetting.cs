/*
 * Carries the data for one printer: identity strings, addresses, connection, driver, firmware,
 * status, supplies and alerts. The lists, URL and fileInfor are fields created with each instance,
 * while every auto-property, including the status and alert lists, starts null until set.
 */
using System;
using System.Collections.Generic;
using TELRORIX.XmlHelper;

namespace TELRORIX.Entity
{
    /// <summary>
    /// Serialization that relies on this attribute also needs fileInfor's type to be serializable,
    /// or it fails at run time.
    /// </summary>
    [Serializable()]
    public class PrinterSetting
    {
        public string sysOID { get; set; }
        public string sysDescr { get; set; }
        public string sysName { get; set; }
        public string nameOS { get; set; }
        public List<String> lstNameOSIgnore = new List<string>();
        public string sysLocation { get; set; }
        public string hrDeviceDescr { get; set; }
        public string usbPortAddress { get; set; }
        public string ipv4Address { get; set; }
        public string ipv6Address { get; set; }
        public string statusDefault { get; set; }
        public string isDefault { get; set; }
        public string modeConnect { get; set; }
        public string driverName { get; set; }
        public List<String> lstDriverName = new List<string>();
        public string modelNumber { get; set; }
        public string firmwareVerison { get; set; }
        public string firmwareVerisonStr { get; set; }
        public List<String> firmwareVersionNameList = new List<string>();
        public string firmwareNewVesisonStr { get; set; }

        public string firmwareNewVersion { get; set; }
        public string paramCompare { get; set; }
        public string vendorDLL { get; set; }
        public string serviceTag { get; set; }
        public string URL = String.Empty;
        public XmlServer.File fileInfor = new XmlServer.File();
        public string printerStatus { get; set; }
        public String portName { get; set; }
        public String isNeedToUpdateFW { get; set; }
        public String[] hardWareID { get; set; }
        public String PrinterModelName { get; set; }
        public String paperSizeSupport { get; set; }
        public int deviceStatus { get; set; }
        public String isWarning { get; set; }
        public String iconPath { get; set; }
        public List<TonerStatus> TonerStatus { get; set; }
        public List<TrayStatus> TrayStatus { get; set; }
        public List<AlertCodeString> AlertDescription { get; set; }
        public String deviceUniqueID { get; set; }
        /// <summary>
        /// MemberwiseClone copies field values only, so the copy shares the same lists, array and
        /// fileInfor object; adding to lstDriverName on the copy also changes the original, while
        /// reassigning a string property does not.
        /// </summary>
        public PrinterSetting ShallowCopy()
        {
            return (PrinterSetting)this.MemberwiseClone();
        }

    }
}
