/*
 * Holds a list of Service entries, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace BRIVANIA.Entity
{
    public class ListService
    {
        public List<Service> services = new List<Service>();
    }
}
