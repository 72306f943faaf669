/*
 * Internal result codes where SUCCESS is 0 and each failure is negative.
 */
namespace TELRORIX
{
    internal enum ERRORCODE
    {
        TIMEOUT = -3,
        NETWORK_ERROR = -2,
        ACCOUNT_INCORRECT = -1,
        SUCCESS = 0
    }
}
