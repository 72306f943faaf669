/*
 * Reads an IsSupported root element whose text must be an XML boolean: true, false, 1 or 0.
 */
using System.Xml.Serialization;

namespace QUAVIVIA.Model.Kvs.Concrete.Data
{
    /// <summary>
    /// IsSupported応答 (&lt;IsSupported&gt;true&lt;/IsSupported&gt;)
    /// </summary>
    [XmlRoot("IsSupported")]
    public class IsSupportedResponse
    {
        [XmlText]
        public bool IsSupported { get; set; }
    }
}
