/*
 * XML-serializable update entry: the cmp and name attributes go to update_cmp and name, and the
 * element text goes to value.
 */
namespace TELRORIX.Entity
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class Update
    {
        [XmlAttribute("cmp")]
        public string update_cmp = string.Empty;
        [XmlAttribute("name")]
        public string name = string.Empty;
        [XmlText]
        public string value = string.Empty;
    }
}
