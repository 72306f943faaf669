/*
 * Update outcomes where SUCCESS is 3, not 0, so the default value is FULL_DISK.
 */
namespace TELRORIX
{
    public enum ERRORUPDATE
    {
        FULL_DISK = 0,
        DOWNLOAD_ERROR,
        ANOTHER_ERROR,
        SUCCESS,
        FAIL,
        JOB_IN_PROGRESS,
        SERVER_ERROR
    }
}
