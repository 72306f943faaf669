/*
 * Color channels numbered in declaration order, so BLUE is 1 and GREEN is 2.
 */
namespace TELRORIX
{
    public enum ENHANCEVALUE
    {
        RED = 0,
        BLUE,
        GREEN
    }
}
