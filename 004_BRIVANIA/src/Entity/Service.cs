/*
 * Describes one service by id, name and description, with further details kept as Attribute
 * name/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;

namespace BRIVANIA.Entity
{
	public class Service
	{
		public string id {get;set;}

        public string name { get; set; }
        public string description { get; set; }

		public List<Attribute> attributes {get;set;}
    }
}
