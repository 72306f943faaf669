/*
 * Scan save outcomes, with success at 0 and the failures numbered 1 to 5.
 */
namespace TELRORIX
{
    public enum SAVE_SCAN_STATUS
    {
        SAVE_SCAN_SUCCESS = 0,
        SAVE_SCAN_ERROR,
        FULL_DISK_SPACE,
        NOT_ENOUGH_SPACE,
        PERMISSION,
        OTHER
    }
}
