/*
 * Maps the module XML written by the vendor plug-in onto objects for XmlSerializer: root, then one
 * body, then one sw_info. In sw_info, module_id is an attribute, while url, release_des and
 * version are child elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IF
{
    /// <summary>
    /// Information on one vendor module (IFApi.SiGetSwInfo), e.g.
    /// &lt;root&gt;&lt;body&gt;&lt;sw_info module_id="{...}"&gt;&lt;url type="file"&gt;setup.exe&lt;/url&gt;
    /// &lt;release_des&gt;text&lt;/release_des&gt;&lt;version current_version="1.0" server_version="2.0"/&gt;&lt;/sw_info&gt;&lt;/body&gt;&lt;/root&gt;.
    /// A url of type "info_ref" points at a further module XML.
    /// </summary>
    [XmlRoot("root")]
    public class SwInfo
    {
        [XmlElement("body")]
        public InfoBody Body = new InfoBody();

        public class InfoBody
        {
            [XmlElement]
            public Info sw_info = new Info();
        }

        public class Info
        {
            /// <summary>
            /// Remains an empty string when the attribute is missing, because the serializer only
            /// sets fields it finds.
            /// </summary>
            [XmlAttribute]
            public string module_id = string.Empty;

            /// <summary>
            /// Each url element adds one entry, so a module may list several files or info_ref
            /// links, told apart by type.
            /// </summary>
            [XmlElement]
            public List<file_url> url = new List<file_url>();

            [XmlElement]
            public List<ReleaseDescription> release_des = new List<ReleaseDescription>();

            [XmlElement]
            public SwVersion version = new SwVersion();
        }

        public class file_url
        {
            [XmlAttribute]
            public string type = string.Empty;
            /// <summary>
            /// Takes the element text, such as setup.exe, while type comes from the attribute.
            /// </summary>
            [XmlText]
            public string value = string.Empty;
        }

        public class ReleaseDescription
        {
            [XmlText]
            public string value = string.Empty;
        }

        public class SwVersion
        {
            /// <summary>
            /// Both versions stay strings, and nothing in this class parses or compares them.
            /// </summary>
            [XmlAttribute]
            public string current_version = string.Empty;
            [XmlAttribute]
            public string server_version = string.Empty;
        }
    }
}
