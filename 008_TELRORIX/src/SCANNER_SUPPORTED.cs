/*
 * Completion codes are all negative, and -14 is skipped between DOC_FEED and SCAN_COMPLETE.
 */
namespace TELRORIX
{
    public enum SCANNER_SUPPORTED
    {
        GET_COLORS_COMPLETE = -10,
        GET_RES_COMPLETE = -11,
        GET_DOC_FLAT_COMPLETE = -12,
        GET_DOC_FEED_COMPLETE = -13,
        SCAN_COMPLETE = -15,
    }
}
