/*
 * Maps a module element for XmlSerializer: description and url child elements, one ref element
 * whose filename is read into refer, and any number of file elements, each read as a FileInfor.
 */
namespace TELRORIX.Entity
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class Module
    {
        public string description = string.Empty;
        public string url = string.Empty;
        [XmlElement("ref")]
        public Ref refer = new Ref();
        [XmlElement("file")]
        public List<FileInfor> file = new List<FileInfor>();
    }

    [Serializable]
    public class Ref
    {
        public string filename = string.Empty;
    }
}
