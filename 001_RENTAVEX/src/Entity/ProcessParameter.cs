using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ProcessParameter
    /// </summary>
    [DataContract]
    public class ProcessParameter
    {
        /// <summary>
        /// Get or set Key
        /// </summary>
        [DataMember]
        public string key;

        /// <summary>
        /// Get or set Value
        /// </summary>
        [DataMember]
        public List<object> value = new List<object>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_value"></param>
        public ProcessParameter(string _key, object _value)
        {
            // The value is always wrapped in a list, so one item serialises as a one-element
            // array.
            key = _key;
            value.Add(_value);
        }
    }
}
