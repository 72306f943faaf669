/*
 * Data-contract type pairing a processor name with its parameter list for serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RENTAVEX.Entity
{
    [DataContract()]
    public class DocumentProcess
    {
        [DataMember()]
        public string processor;
        [DataMember()]
        public List<ProcessParameter> parameters;
    }
}
