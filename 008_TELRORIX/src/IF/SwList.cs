/*
 * Maps the software list XML onto objects for XmlSerializer, where each update under a sw element
 * names one module by its module_id.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IF
{
    /// <summary>
    /// List of vendor software (IFApi.SiGetSwList), e.g.
    /// &lt;root&gt;&lt;body&gt;&lt;sw&gt;&lt;update module_id="{...}"/&gt;&lt;/sw&gt;&lt;/body&gt;&lt;/root&gt;
    /// </summary>
    [XmlRoot("root")]
    public class SwList
    {
        [XmlElement("body")]
        public SwBody Body = new SwBody();

        public class SwBody
        {
            /// <summary>
            /// Every sw element adds one entry, and a body without sw elements leaves an empty list
            /// rather than null.
            /// </summary>
            [XmlElement("sw")]
            public List<sw> listSw = new List<sw>();
        }

        public class sw
        {
            [XmlElement]
            public Update update = new Update();
        }

        public class Update
        {
            [XmlAttribute]
            public string module_id = string.Empty;
        }
    }
}
