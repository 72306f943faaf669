/*
 * Last-check items, numbered 0 to 4 in declaration order.
 */
namespace TELRORIX
{
    public enum LASTCHECK
    {
        COMMUNITY = 0,
        DATE,
        NEED_UPDATE,
        FW_VERSION_NAME,
        FW_VERSION
    }
}
