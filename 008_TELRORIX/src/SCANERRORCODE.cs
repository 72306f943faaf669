/*
 * Scan error codes. MSG_WIA_ERROR_OTHER follows -1, so it is 0.
 */
namespace TELRORIX
{
    public enum SCANERRORCODE
    {
        MSG_WIA = -1,                           // Don't know status
        MSG_WIA_ERROR_OTHER,                    //0 Other error code
        MSG_WIA_ERROR_PAPER_EMPTY = 3,
        MSG_WIA_ERROR_OFFLINE = 5,
        /// <summary>
        /// Implicitly 6, one after OFFLINE. The next member is set back to 7, so the values do not
        /// rise in declaration order.
        /// </summary>
        MSG_WIA_ERROR_BUSY,
        MSG_WIA_ERROR_DEVICE_COMMUNICATION = 10,
        MSG_INSUFFICIENT_DISK_SPACE_CONTENT = 7,
        MSG_WIA_ERROR_CONNECT = 99
    }
}
