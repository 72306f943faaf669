/*
 * Server and connection statuses 0 to 16, followed by alias names. Members that share a value are
 * one constant, so a switch cannot list both, and ToString may return either name.
 */
namespace TELRORIX
{
    public enum SERVERSTATUS
    {
        NOTDEFINE = 0,
        SUCCESSFULLY = 1,
        FALSE = 2,
        ACCESSERROR = 3,
        FILENOTEXIST = 4,
        WRONG_USERNAME_OR_PASSWORD = 5,
        UNAUTHORIZED = 6,
        NORMAL_CONNECTION = 7,
        FORBIDDEN = 8,
        FILE_NOT_NEED_TOBE_DOWNLOAD = 9,
        FILE_NEED_TOBE_DOWNLOAD = 10,
        DISCONNECTED = 11,
        CLIENT_ERROR = 12,
        SERVER_ERROR = 13,
        PROXY_AUTHENTICATION_REQUIRED = 14,
        TIMEOUT = 15,
        PROXY_ERROR = 16,
        // used by 001: the names under which its screens read the statuses above
        NONE = NORMAL,
        NORMAL = 18,
        RETURN_OK = SUCCESSFULLY,
        FAILAUTHENTICATION = PROXY_AUTHENTICATION_REQUIRED,
        PROXY_FOUND = SUCCESSFULLY,
        CAN_NOT_ACCESS_BECAUSE_PROXY = PROXY_AUTHENTICATION_REQUIRED,
        /// <summary>
        /// 23 here and 28 below are new values, not aliases of earlier members.
        /// </summary>
        CAN_NOT_ACCESS_ME_SERVER = 23,
        RETURN_HTTP_PROXY_AUTHENTICATION_REQUIRED = PROXY_AUTHENTICATION_REQUIRED,
        SERVERSTATUS_OK = SUCCESSFULLY,
        SERVERSTATUS_BYPASSED = NORMAL,
        SERVERSTATUS_PROXY_1407 = PROXY_AUTHENTICATION_REQUIRED,
        SERVERSTATUS_SERVER_NOT_AVAIABLE = 28,
        STATUS_PROXY_EXPIRE = PROXY_AUTHENTICATION_REQUIRED,
        STATUS_SERVER_OFFLINE = DISCONNECTED,
    }
}
