using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ListService
    /// </summary>
    [DataContract]
    public class ListService
    {
        /// <summary>
        /// List of service
        /// </summary>
        [DataMember]
        public List<Service> services { get; set; }
    }
}
