/*
 * Maps an XML document whose root element is also named root, with a header naming a single model
 * and description and a body element that wraps module items directly. Both root classes share the
 * element name, so the type given to XmlSerializer decides which layout is read.
 */
namespace TELRORIX.Entity
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("root")]
    public class XmlCommonUpdateNew
    {
        [XmlElement("header")]
        public XmlCommonUpdateNew.Header header = new XmlCommonUpdateNew.Header();
        [XmlArray("body"), XmlArrayItem("module")]
        public List<Module> listModel = new List<Module>();

        public class Header
        {
            public string file_type = string.Empty;
            public string format_version = string.Empty;
            public string modify = string.Empty;
            public string model = string.Empty;
            public string description = string.Empty;
        }
    }
}
