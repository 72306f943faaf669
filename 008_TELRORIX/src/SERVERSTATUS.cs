namespace TELRORIX
{
    /// <summary>
    /// NOTDEFINE = 0 is the default, so a status that was never set is not mistaken for success.
    /// Values are explicit and must stay stable.
    /// </summary>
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
        // used by 001
        NONE = 17,
        NORMAL = 18,
        RETURN_OK = 19,
        FAILAUTHENTICATION = 20,
        PROXY_FOUND = 21,
        CAN_NOT_ACCESS_BECAUSE_PROXY = 22,
        CAN_NOT_ACCESS_ME_SERVER = 23,
        RETURN_HTTP_PROXY_AUTHENTICATION_REQUIRED = 24,
        SERVERSTATUS_OK = 25,
        SERVERSTATUS_BYPASSED = 26,
        SERVERSTATUS_PROXY_1407 = 27,
        SERVERSTATUS_SERVER_NOT_AVAIABLE = 28,
        STATUS_PROXY_EXPIRE = 29,
        STATUS_SERVER_OFFLINE = 30,
    }
}
