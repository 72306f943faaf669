/*
 * Pairs a list of successful results with a list of faults, both holding Child items.
 */
using System.Collections.Generic;

namespace RENTAVEX.Entity
{
    public class SearchResult
    {
        public List<Child> results { set; get; }
        public List<Child> faults { set; get; }
    }
}
