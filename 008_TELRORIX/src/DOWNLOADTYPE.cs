namespace TELRORIX
{
    /// <summary>
    /// kieu download trong APP
    /// </summary>
    public enum DOWNLOADTYPE
    {
        /// <summary>
        /// Explicit values; keep them fixed if these are stored or compared as integers.
        /// </summary>
        PRINT = 0,
        DOWNLOAD = 1,
        EMAIL = 2,
        // used by 001
        DEFAULT = 3,
        BROWSE_FILE = 4,
        DOCHUB = 5,
        ATTACH_FILE = 6,
    }
}
