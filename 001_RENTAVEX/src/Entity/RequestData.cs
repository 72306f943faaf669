using System.Xml.Serialization;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Request XML Data From PC
    /// </summary>
    [XmlRoot("get")]
    public class RequestData
    {
        /// <summary>
        /// Request name
        /// </summary>
        [XmlElement("request")]
        public string Request { get; set; }
    }

    /// <summary>
    /// Request Info printer
    /// </summary>
    [XmlRoot("get")]
    public class RequestPrinterIconName : RequestData
    {
        /// <summary>
        /// Name Icon of Printer
        /// </summary>
        [XmlElement("iconname")]
        public string PrinterIconName { get; set; }
    }
}
