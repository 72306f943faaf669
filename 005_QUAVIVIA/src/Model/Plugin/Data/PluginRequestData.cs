/*
 * Maps a get request: the request child becomes Key, and every other child element lands in Value,
 * which KvsIsSupported scans for the device id.
 */
using System.Xml;
using System.Xml.Serialization;

namespace QUAVIVIA.Model.Plugin.Data
{
    /// <summary>
    ///get要求を受け取った際に、呼び出されるXMLを割り当てたクラス
    /// </summary>
    [XmlRoot(ElementName = "get")]
    public class PluginRequestData
    {

        /// <summary>
        /// keyを要素に持つタグに割り当てられる
        /// </summary>
        [XmlElement("request")]
        public string Key { get; set; }

        [XmlAnyElement]
        public XmlElement[] Value { get; set; }

    }
}
