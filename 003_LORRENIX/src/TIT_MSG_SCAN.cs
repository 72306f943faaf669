/*
 * Holds scan error title codes whose values equal those of the matching SCANERRORCODE members.
 */
namespace LORRENIX
{
    /// <summary>
	/// Error code title WIA scanning.
    /// </summary>
    public enum TIT_MSG_SCAN
    {

        /// <summary>
        /// Takes zero as the first member.
        /// </summary>
        MSG_TIT_WIA_ERROR_OTHER,
        MSG_TIT_WIA_ERROR_CONNECT = 99,
        MSG_TIT_WIA_ERROR_BUSY = 6,
        MSG_TIT_WIA_ERROR_DEVICE_COMMUNICATION = 10,
        MSG_TIT_WIA_ERROR_OFFLINE = 5,
        MSG_TIT_WIA_ERROR_PAPER_EMPTY = 3,
        MSG_INSUFFICIENT_DISK_SPACE_TITLE = 7
    }
}
