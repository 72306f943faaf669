/*
 * Bundles a DOWNLOADTYPE, a list of Child items and a path string as settable properties.
 */
using TELRORIX;
using System;
using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    public class BrowseFileDownloadData
    {
        public DOWNLOADTYPE Type { get; set; }

        public List<Child> Data { get; set; }

        public string Path { get; set; }
    }
}
