namespace TELRORIX
{
    public enum SYN_DHUSER_PROFILE
    {
        /// <summary>
        /// SYN is 0 and is the default.
        /// </summary>
        SYN = 0,
        ADD,
        REMOVE
    }
}
