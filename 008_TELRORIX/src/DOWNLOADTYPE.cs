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
        EMAIL = 2
    }
}
