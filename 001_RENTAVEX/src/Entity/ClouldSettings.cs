/*
 * Plain settings bag: languages, VenderId, DeviceId, location and base cloud path.
 */
namespace RENTAVEX.Entity
{
    public class ClouldSettings
    {
        public string Languages { get; set; }
        public string VenderId { get; set; }
        public string DeviceId { get; set; }
        public string Location { get; set; }
        public string BaseClouldPath { get; set; }
    }
}
