/*
 * XML-serializable description text, with its language given by the langID attribute; both fields
 * default to empty strings.
 */
namespace TELRORIX.Entity
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class FileDescription
    {
        [XmlAttribute("langID")]
        public string langID = string.Empty;
        [XmlText]
        public string value = string.Empty;
    }
}
