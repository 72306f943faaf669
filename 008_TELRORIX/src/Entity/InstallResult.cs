/*
 * Install outcome: Result defaults to false and error to SUCCESS.
 */
namespace TELRORIX.Entity
{
    public class InstallResult
    {
        public bool Result = false;

        public ERRORUPDATE error = ERRORUPDATE.SUCCESS;
    }
}
