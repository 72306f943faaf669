/*
 * Profile sync actions, numbered 0 to 5 in declaration order.
 */
namespace TELRORIX
{
    public enum SYN_DHUSER_PROFILE
    {
        SYN = 0,
        ADD,
        REMOVE,
        // used by 001
        SYN_DOWNLOAD = 3,
        SYN_UPDATE = 4,
        UPDATING_FAVORITE = 5,
    }
}
