/*
 * Data contract for a supplyurls list, where each Supply maps group, a country list, url and param
 * by those member names rather than by the C# property names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TELRORIX.Entity
{
    [DataContract]
    public class SupplyURL
    {
        [DataMember(Name = "supplyurls")]
        public List<Supply> Supplies { get; set; }

        [DataContract]
        public class Supply
        {
            [DataMember(Name = "group")]
            public string Group { get; set; }

            [DataMember(Name = "country")]
            public List<string> Country { get; set; }

            [DataMember(Name = "url")]
            public string Url { get; set; }

            [DataMember(Name = "param")]
            public string Param { get; set; }
        }
    }
}
