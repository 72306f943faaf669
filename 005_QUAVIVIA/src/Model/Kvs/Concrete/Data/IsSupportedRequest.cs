/*
 * Serializes the device ID of an IsSupported request as the text of a wiaDeviceId root element.
 */
using System.Xml.Serialization;

namespace QUAVIVIA.Model.Kvs.Concrete.Data
{
    /// <summary>
    /// IsSupported要求のデバイスID要素 (&lt;wiaDeviceId&gt;…&lt;/wiaDeviceId&gt;)
    /// </summary>
    [XmlRoot("wiaDeviceId")]
    public class IsSupportedRequest
    {
        [XmlText]
        public string DeviceId { get; set; }
    }
}
