/*
 * Describes a processing request for data-contract serialization: a processor name plus a list of
 * key/value parameters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace BRIVANIA.Entity
{
    [DataContract]
    public class ProcessParameter
    {
	    [DataMember]
        public string key;
	    [DataMember]
        public List<Object> value = new List<Object>();       
        
        /// <summary>
        /// The list starts with exactly the one value passed in, because the field initializer
        /// creates it before this body runs.
        /// </summary>
        public ProcessParameter(string _key,Object _value) {
			key = _key;
			value.Add(_value);
        }
    }
	
    [DataContract]	
	public class DocumentProcess
	{
		[DataMember]
		public String processor;
		[DataMember]
		public List<ProcessParameter> parameters;
	}
}
