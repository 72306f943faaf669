/*
 * Describes one file entry of an update XML document for XmlSerializer. Lists tagged with
 * XmlElement read repeated sibling elements without a wrapper element. Untagged fields such as
 * filename and verify map to a child element named after the field.
 */
namespace TELRORIX.Entity
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class FileInfor
    {
        public string languageID = string.Empty;
        [XmlElement("architecture")]
        public List<string> architecture = new List<string>();
        [XmlElement("operatingSystem")]
        public List<string> operatingSystem = new List<string>();
        [XmlElement("fileDescription")]
        public List<FileDescription> fileDescription = new List<FileDescription>();
        public string filename = string.Empty;
        public string module_name = string.Empty;
        [XmlElement("version")]
        public List<Version> version = new List<Version>();
        public Verify verify = new Verify();
        [XmlElement("ex")]
        public List<Ex> ex = new List<Ex>();
        [XmlElement("update")]
        public List<Update> update = new List<Update>();
        public string releasenoteURL = string.Empty;
    }

    /// <summary>
    /// Within TELRORIX.Entity this class takes precedence over System.Version, so the version list
    /// above holds these name and text pairs.
    /// </summary>
    public class Version
    {
        [XmlAttribute("name")]
        public string name = string.Empty;
        [XmlText]
        public string value = string.Empty;
    }
}
