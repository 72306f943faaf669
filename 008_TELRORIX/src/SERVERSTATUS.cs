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
        PROXY_ERROR = 16
    }
}
