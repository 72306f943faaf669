/*
 * Root object of an update XML document whose root element is named root. The header lists models
 * as repeated model elements. The body splits modules into those listed under a common wrapper and
 * those grouped by printer model.
 */
namespace TELRORIX.Entity
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("root")]
    public class XMLTopUpdateNew
    {
        [XmlElement("header")]
        public XMLTopUpdateNew.Header header = new XMLTopUpdateNew.Header();
        [XmlElement("body")]
        public XMLTopUpdateNew.Body body = new XMLTopUpdateNew.Body();

        public class Body
        {
            /// <summary>
            /// XmlArray reads module items from inside one common element. modelDependant elements
            /// instead repeat directly under body, each with a modelName attribute and its own
            /// module children.
            /// </summary>
            [XmlArray("common"), XmlArrayItem("module")]
            public List<Module> nonPrinter = new List<Module>();
            [XmlElement("modelDependant")]
            public List<XMLTopUpdateNew.modelDependant> printer = new List<XMLTopUpdateNew.modelDependant>();
        }

        public class Header
        {
            public string file_type = string.Empty;
            public string format_version = string.Empty;
            public string modify = string.Empty;
            [XmlElement("model")]
            public List<string> models = new List<string>();
        }

        public class modelDependant
        {
            [XmlElement("module")]
            public List<Module> module = new List<Module>();
            [XmlAttribute("modelName")]
            public string modelName = string.Empty;
        }
    }
}
