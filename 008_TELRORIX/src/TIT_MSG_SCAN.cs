/*
 * Scan error titles whose numbers match SCANERRORCODE from 0 up. BUSY is 6 by following OFFLINE,
 * and there is no -1 member.
 */
namespace TELRORIX
{
    public enum TIT_MSG_SCAN
    {
        MSG_TIT_WIA_ERROR_OTHER,        //0 Other error code
        MSG_TIT_WIA_ERROR_PAPER_EMPTY = 3,
        MSG_TIT_WIA_ERROR_OFFLINE = 5,
        MSG_TIT_WIA_ERROR_BUSY,
        MSG_TIT_WIA_ERROR_DEVICE_COMMUNICATION = 10,
        MSG_INSUFFICIENT_DISK_SPACE_TITLE = 7,
        MSG_TIT_WIA_ERROR_CONNECT = 99
    }
}
