/*
 * Describes a document resource by service, type and id, with its attributes and a list of string
 * tags.
 */
using System;
using System.Collections.Generic;


namespace BRIVANIA.Entity
{

	public class DocumentResource
	{
		public string service { get; set; }
		public string type { get; set; }
		public string id { get; set; }
		public List<Attribute> attributes { get; set; }
		public List<string> tags { get; set; }
	}
}
