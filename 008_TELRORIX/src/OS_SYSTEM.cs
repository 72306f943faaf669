namespace TELRORIX
{
    /// <summary>
    /// Values are explicit but not in release order; for example, WINDOWS_95_OSR2 is 3, before
    /// WINDOWS_95 at 4. Don't compare members with less-than or greater-than to decide which
    /// Windows version is newer. UN_KNOWN = 0 is the default.
    /// </summary>
    public enum OS_SYSTEM
    {
        /// <summary>
        /// Unknown OS
        /// </summary>
        UN_KNOWN = 0,
        /// <summary>
        /// Windows 3.1 or 3.11
        /// </summary>
        WINDOWS_31 = 1,
        /// <summary>
        /// Windows CE
        /// </summary>
        WINDOWS_CE = 2,  
        /// <summary>
        /// Windows 95 OSR2 
        /// </summary>
        WINDOWS_95_OSR2 = 3,
        /// <summary>
        /// Windows 95
        /// </summary>
        WINDOWS_95 = 4, 
        /// <summary>
        /// Windows 98 Second Edition
        /// </summary>
        WINDOWS_98_SECOND_EDITION = 5, 
        /// <summary>
        /// Windows 98
        /// </summary>
        WINDOWS_98 = 6,
        /// <summary>
        /// Windows Millenium Edition
        /// </summary>
        WINDOWS_ME = 7, 
        /// <summary>
        /// Windows NT 3.5.1
        /// </summary>
        WINDOWS_NT_351 = 8, 
        /// <summary>
        /// Windows NT 4.0
        /// </summary>
        WINDOWS_NT_40 = 9, 
        /// <summary>
        /// Windows NT 4.0 Server
        /// </summary>
        WINDOWS_NT_40_SERVER = 10, 
        /// <summary>
        /// Windows 2000
        /// </summary>
        WINDOWS_2000 = 11, 
        /// <summary>
        /// Windows XP
        /// </summary>
        WINDOWS_XP = 12,
        /// <summary>
        /// Windows Server 2003
        /// </summary>
        WINDOWS_SERVER_2003 = 13,
        /// <summary>
        /// Windows Server 2003 R2
        /// </summary>
        WINDOWS_SERVER_2003_R2 = 14, 
        /// <summary>
        /// Windows Vista
        /// </summary>
        WINDOWS_VISTA = 15,
        /// <summary>
        /// Windows Server 2008
        /// </summary>
        WINDOWS_SERVER_2008 = 16,
        /// <summary>
        /// Windows Server R2 2008
        /// </summary>
        WINDOWS_SERVER_2008_R2 = 17,
        /// <summary>
        /// Windows 7
        /// </summary>
        WINDOWS_7 = 18,
        /// <summary>
        /// Windows 8
        /// </summary>
        WINDOWS_8 = 19,
        /// <summary>
        /// WINDOWS_SERVER_2012_R2
        /// </summary>
        WINDOWS_SERVER_2012_R2 = 20,
        // used by 001
        None = UN_KNOWN,
        WINDOW_XP2003 = WINDOWS_XP,
        WIN7 = WINDOWS_7,
        WIN8 = WINDOWS_8,
        WIN_8 = WINDOWS_8,
        Win_8 = WINDOWS_8,
        Windows_8 = WINDOWS_8,
        WINDOW_8_1_WINDOW_2012_2012R2 = WINDOWS_SERVER_2012_R2,
        WIN8_1 = WINDOWS_SERVER_2012_R2,
        OS_WIN11 = 21,
    }
}
