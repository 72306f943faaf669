/*
 * Connection and download outcomes as explicitly numbered values, so each name keeps a fixed
 * integer. NOTDEFINE is 0 and is therefore the value of an unset variable.
 */
namespace RENTAVEX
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
    }
}
