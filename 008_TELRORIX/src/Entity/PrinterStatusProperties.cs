/*
 * XML layout of a printer status document for XmlSerializer: a root element holding a header and a
 * body. The body has printer name and language, lists of device status, supplies, alerts, input
 * trays, output bins and covers, and a printer_info element. Every value is kept as a string, and
 * every field and list starts out empty, so elements missing from the input come back as empty
 * strings or empty lists, not null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELRORIX.Entity
{
    [XmlRoot("root")]
    public class PrinterStatusProperties
    {
        [XmlElement("header")]
        public Header header = new Header();

        [XmlElement("body")]
        public Body body = new Body();

        #region == Define class ==
        /// <summary>
        /// Same element layout as the header in PrinterListProperties, but a separate type, so one
        /// cannot be assigned to the other.
        /// </summary>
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
            public string printer_name = string.Empty;
            public string language = string.Empty;

            /// <summary>
            /// XmlArray names the wrapper element and XmlArrayItem names the repeated child, so
            /// this list reads a status_list element that holds device_status elements; the other
            /// lists follow the same pattern.
            /// </summary>
            [XmlArray("status_list")]
            [XmlArrayItem("device_status")]
            public List<DeviceStatus> listStatus = new List<DeviceStatus>();

            [XmlArray("supply_list")]
            [XmlArrayItem("supply")]
            public List<Supply> listSupplies = new List<Supply>();

            [XmlArray("alert_list")]
            [XmlArrayItem("alert")]
            public List<Alert> listAlert = new List<Alert>();

            [XmlArray("input_info_list")]
            [XmlArrayItem("input_info")]
            public List<InputInfor> listInputInfor = new List<InputInfor>();

            [XmlArray("output_info_list")]
            [XmlArrayItem("output_info")]
            public List<OutputInfor> listOutputInfor = new List<OutputInfor>();

            [XmlArray("cover_info_list")]
            [XmlArrayItem("cover_info")]
            public List<CoverInfor> listCoverInfor = new List<CoverInfor>();

            public PrinterInfo printer_info = new PrinterInfo();
        }

        public class DeviceStatus
        {
            public string device_function = string.Empty;
            public string status_string = string.Empty;
        }

        public class Supply
        {
            public string type = string.Empty;
            public string color = string.Empty;
            public string supply_name = string.Empty;
            /// <summary>
            /// remaining is kept as text; turning it into a number is left to the code that reads
            /// it.
            /// </summary>
            public string remaining = string.Empty;
            public string supply_status = string.Empty;
            public string status_string = string.Empty;
        }

        /// <summary>
        /// This nested Alert is a different type from TELRORIX.Entity.Alert in PrinterInforINI.cs.
        /// </summary>
        public class Alert
        {
            public string device_function = string.Empty;
            public string alert_group = string.Empty;
            public string alert_code = string.Empty;
            /// <summary>
            /// severily_level and severity_level each map to an element with their own name, so
            /// both spellings are read and kept apart.
            /// </summary>
            public string severily_level = string.Empty;
            public string severity_level = string.Empty;
            public string alert_code_string = string.Empty;
            public string alert_string = string.Empty;
        }

        public class InputInfor
        {
            public string paper_size_string = string.Empty;
            public string dim_unit = string.Empty;
            public string x_size = string.Empty;
            public string y_size = string.Empty;
            public string paper_type_string = string.Empty;
            public string max_capacity = string.Empty;
            public string current_level = string.Empty;
            public string paper_source_status_string = string.Empty;
            public string paper_source_name = string.Empty;
        }

        public class OutputInfor
        {
            public string max_capacity = string.Empty;
            public string current_level = string.Empty;
            public string output_bin_status_string = string.Empty;
            public string output_bin_name = string.Empty;
        }

        public class CoverInfor
        {
            public string cover_status_string = string.Empty;
            public string cover_name = string.Empty;
        }

        public class PrinterInfo
        {
            public string service_tag = string.Empty;
            public string serial_number = string.Empty;
        }
        #endregion
    }
}
