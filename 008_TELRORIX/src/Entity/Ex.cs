/*
 * XML-serializable entry whose cmp and name attributes and element text map to ex_cmp, name and
 * value; each field defaults to an empty string.
 */
namespace TELRORIX.Entity
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class Ex
    {
        [XmlAttribute("cmp")]
        public string ex_cmp = string.Empty;
        [XmlAttribute("name")]
        public string name = string.Empty;

        [XmlText]
        public string value = string.Empty;
    }
}
