/*
 * Holds the DPHSBMService state-change callback, whose body does nothing.
 */
namespace BRIVANIA
{
    // CYMEREL APIs
    public partial class DPHSBMService
    {
        public void CymerelStateChanged()
        {

        }
    }
}
