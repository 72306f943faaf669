/*
 * Plain holder for cloud connection settings: language, vendor and device identifiers, location
 * and base path, all kept as strings.
 */
namespace BRIVANIA.Entity
{
    public class ClouldSettings
    {
        #region ClouldSettings Members

        public string Languages { get; set; }
        public string VenderId { get; set; }
        public string DeviceId { get; set; }
        public string Location { get; set; }
        public string BaseClouldPath { get; set; }
        
        #endregion
    }
}
