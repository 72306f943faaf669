namespace TELRORIX
{
    /// <summary>
    /// lien quan check timeout printer/server.
    /// </summary>
    public enum SERVERTYPE
    {
        /// <summary>
        /// NOTDEFINED = 0 is the default for an unset server type.
        /// </summary>
        NOTDEFINED = 0,
        REPOSITORY = 1,
        PRINTER = 2
    }
}
