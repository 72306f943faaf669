using System.Xml.Serialization;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Response IsSupported message
    /// </summary>
    [XmlRoot("IsSupported")]
    public class ResponseIsSupported
    {
        /// <summary>
        /// Value
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }
}
