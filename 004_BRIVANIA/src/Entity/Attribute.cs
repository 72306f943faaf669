/*
 * Pairs a name with a value, marks both for data-contract serialization, and sets both in one
 * constructor call.
 */
using System;
using System.Runtime.Serialization;
namespace BRIVANIA.Entity
{
    [DataContract]
    public class Attribute
    {
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string value { get; set; }
        public Attribute(String name, String value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
