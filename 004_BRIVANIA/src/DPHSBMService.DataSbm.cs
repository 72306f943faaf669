/*
 * Supplies the IDataSbm all-users path member of DPHSBMService, which returns an empty string.
 */
using BRIVANIA.Entity;
using BRIVANIA.Interface;

namespace BRIVANIA
{
    public partial class DPHSBMService
    {
        #region IDataSbm implementation

        public string AllUserPath()
        {
            return string.Empty;
        }
        #endregion
    }
}
