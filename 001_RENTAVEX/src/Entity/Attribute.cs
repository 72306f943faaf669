/*
 * Data-contract name/value pair. Child looks these up by the third colon-separated segment of
 * name.
 */
using System.Runtime.Serialization;

namespace RENTAVEX.Entity
{
    [DataContractAttribute]
    public class Attribute
    {
        [DataMemberAttribute]
        public string name { get; set; }
        [DataMemberAttribute]
        public string value { get; set; }
        
        public Attribute(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
