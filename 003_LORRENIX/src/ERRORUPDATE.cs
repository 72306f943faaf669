namespace LORRENIX
{
    /// <summary>
    /// The error of update.
    /// </summary>
    public enum ERRORUPDATE
    {
        /// <summary>
        /// Full space of disk
        /// </summary>
        FULL_DISK = 0,
        /// <summary>
        /// The download error.
        /// </summary>
        DOWNLOAD_ERROR = 1,
        /// <summary>
        /// The another error.
        /// </summary>
        ANOTHER_ERROR = 2,
        /// <summary>
        /// Indicate it updated successfull.
        /// </summary>
        SUCCESS = 3,
        /// <summary>
        /// The update failed.
        /// </summary>
        FAIL = 4,
        /// <summary>
        /// Another update progress is starting.
        /// </summary>
        JOB_IN_PROGRESS = 5,
        /// <summary>
        /// Server error.
        /// </summary>
        SERVER_ERROR = 6
    }
}
