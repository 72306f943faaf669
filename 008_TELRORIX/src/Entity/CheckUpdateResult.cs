/*
 * Update-check outcome: Result defaults to false and error to SUCCESS.
 */
namespace TELRORIX.Entity
{
    public class CheckUpdateResult
    {
        public bool Result = false;

        public string LastCheck = string.Empty;

        public ERRORUPDATE error = ERRORUPDATE.SUCCESS;
    }
}
