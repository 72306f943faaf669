namespace TELRORIX
{
    public enum Platform
    {
        /// <summary>
        /// Values follow declaration order, with Unknown at 4.
        /// </summary>
        x86 = 0,
        ARM,
        x64,
        IA64,
        Unknown,
        // used by 001
        I386,
        AMD64,
        UNKNOWN,
    }
}
