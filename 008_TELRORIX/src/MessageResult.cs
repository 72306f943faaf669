/*
 * Dialog results numbered 0 to 6 in order, with CLOSED set explicitly to 7.
 */
namespace TELRORIX
{
    public enum MessageResult
    {
        OK = 0,
        Yes,
        No,
        Cancel,
        Retry,
        Abort,
        Ignore,
        // used by 001
        CLOSED = 7,
    }
}
