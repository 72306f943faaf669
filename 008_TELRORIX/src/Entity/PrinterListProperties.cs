/*
 * XML layout of a printer list document for XmlSerializer: root holds header and body, and body
 * holds printer_list with one printer element per entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELRORIX.Entity
{
    [XmlRoot("root")]
    public class PrinterListProperties
    {
        [XmlElement("header")]
        public Header header = new Header();

        [XmlElement("body")]
        public Body body = new Body();

        public class Header
        {
            public string filetype = string.Empty;
            public string version = string.Empty;
            public string dll_name = string.Empty;
            public string dll_version = string.Empty;
            public string vendor_code = string.Empty;
        }

        public class Body
        {
            [XmlArray("printer_list")]
            [XmlArrayItem("printer")]
            public List<Printer> listprinter = new List<Printer>();
        }

        public class Printer
        {
            public string printer_name = string.Empty;
            public string model_name = string.Empty;
            /// <summary>
            /// XmlElement on a list writes one service element per string directly inside printer,
            /// with no wrapper element.
            /// </summary>
            [XmlElement("service")]
            public List<string> service = new List<string>();
        }
    }
}
