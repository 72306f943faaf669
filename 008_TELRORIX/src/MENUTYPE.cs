namespace TELRORIX
{
    /// <summary>
    /// loai Menu chuc nang
    /// </summary>
    public enum MENUTYPE
    {
        /// <summary>
        /// Order sets the values; PRINT and DOWNLOAD match DOWNLOADTYPE numerically, but EMAIL does
        /// not.
        /// </summary>
        PRINT = 0,
        DOWNLOAD,
        UPLOAD,
        COPY,
        EMAIL
    }
}
