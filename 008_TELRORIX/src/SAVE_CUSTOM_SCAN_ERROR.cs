namespace TELRORIX
{
    /// <summary>
    /// SUCCESS is 0 and any non-zero value is a failure.
    /// </summary>
    public enum SAVE_CUSTOM_SCAN_ERROR
    {
        SUCCESS = 0,
        ERROR,
        MAX_ERROR
    }
}
