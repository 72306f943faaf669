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
        // used by 001: DEFAULT opens the file; the download page mails the files of EMAIL as ATTACH_FILE
        DEFAULT = 3,
        DOCHUB = 5,
        ATTACH_FILE = EMAIL,
    }
}
