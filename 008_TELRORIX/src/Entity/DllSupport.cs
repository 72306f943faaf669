/*
 * Pairs a native module handle with its vendor name.
 */
using System;

namespace TELRORIX.Entity
{
    public class DllSupport
    {
        public IntPtr dll { get; set; }
        public string vendorName { get; set; }
    }
}
