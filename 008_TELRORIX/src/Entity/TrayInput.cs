/*
 * Groups one list of string indexes with four ListOID lists named for tray input type, name,
 * current level and maximum capacity.
 */
using System.Collections.Generic;

namespace TELRORIX.Entity
{
    public  class TrayInput
    {
        public List<string> lstIndex { get; set; }
        public List<ListOID> listInputType { get; set; }
        public List<ListOID> listInputName { get; set; }
        public List<ListOID> listCurrentLevel { get; set; }
        public List<ListOID> listMaxcapacity { get; set; }
    }
}
