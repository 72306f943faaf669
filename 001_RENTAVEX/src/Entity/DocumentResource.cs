using System;
using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// DocumentResource
    /// </summary>
    public class DocumentResource
    {
        /// <summary>
        /// service
        /// </summary>
        public string service { get; set; }
        /// <summary>
        /// type
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// id
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// attributes
        /// </summary>
        public List<Attribute> attributes { get; set; }

        /// <summary>
        /// tags
        /// </summary>
        public List<string> tags { get; set; }
    }
}
