/*
 * DocHub results, with SUCCESS at 0 and the failures numbered 1 to 5 in order.
 */
namespace TELRORIX
{
    public enum DOCHUBERROR
    {
        SUCCESS = 0,
        UNAUTHORIZED_USER,
        TOKEN_EXPIRED,
        SERVICE_NOT_RESPONDING,
        NO_SUCH_RESOURCE,
        USER_PASS_INCORRECT
    }
}
