using System;

namespace TELRORIX.Entity
{
    /// <summary>
    /// This class use for caching OID and value of printer
    /// </summary>
    public class ListOID
    {
        /// <summary>
        /// One cache entry. oid, value and index all start as null.
        /// </summary>
        public String oid { get; set; }
        public String value { get; set; }
        /// <summary>
        /// Index using to printer type (USB)
        /// </summary>
        public String index { get; set; }
    }
}
