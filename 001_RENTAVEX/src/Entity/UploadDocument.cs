/*
 * Upload payload whose attributes list is its only member marked for data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace RENTAVEX.Entity
{
	[DataContract]
	public class UploadDocument
	{
		[DataMember]
		public List<Attribute> attributes {get;set;}
	}
}
