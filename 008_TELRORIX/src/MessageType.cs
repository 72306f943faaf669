/*
 * Dialog button sets, numbered 0 to 5 in declaration order.
 */
namespace TELRORIX
{
    public enum MessageType
    {
        OK = 0,
        YesNo,
        OKCancel,
        RetryCancel,
        YesNoCancel,
        AbortRetryIgnore
    }
}
