using System.Xml.Serialization;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Request WIA Device ID message
    /// </summary>
    [XmlRoot("get")]
    public class RequestWIADeviceID : RequestData
    {
        /// <summary>
        /// Device ID
        /// </summary>
        [XmlElement("wiaDeviceId")]
        public string DeviceID { get; set; }
    }
}
