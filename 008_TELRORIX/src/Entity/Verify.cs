/*
 * Holds a verify element's text in value and its type attribute in verify_type for XmlSerializer.
 */
namespace TELRORIX.Entity
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class Verify
    {
        [XmlText]
        public string value = string.Empty;
        [XmlAttribute("type")]
        public string verify_type = string.Empty;
    }
}
