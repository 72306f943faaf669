/*
 * Save results 0 to 2; OK, CREATE_FILE_FAIL and EXCEPT_MAX_DATA alias them in order.
 */
namespace TELRORIX
{
    public enum SAVE_CUSTOM_SCAN_ERROR
    {
        SUCCESS = 0,
        ERROR,
        MAX_ERROR,
        // used by 001
        OK = SUCCESS,
        CREATE_FILE_FAIL = ERROR,
        EXCEPT_MAX_DATA = MAX_ERROR,
    }
}
