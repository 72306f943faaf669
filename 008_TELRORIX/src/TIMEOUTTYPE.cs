namespace TELRORIX
{
    /// <summary>
    /// lien quan check timeout
    /// </summary>
    public enum TIMEOUTTYPE
    {
        /// <summary>
        /// Values follow declaration order from 0; add new members at the end.
        /// </summary>
        WIDGET_REPOSITORY_ACCESS_TIMEOUT = 0,
        BACKUP_TIMEOUT,
        GET_PRINTER_INFO_TIMEOUT
    }
}
