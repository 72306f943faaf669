/*
 * Contract-serialized description of a service; each DataMember property is read and written under
 * its own lowercase name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RENTAVEX.Entity
{
    [DataContract]
    public class Service
    {
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string description { get; set; }
        [DataMember]
        public List<Attribute> attributes { get; set; }
    }
}
