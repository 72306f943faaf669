namespace TELRORIX
{
    /// <summary>
    /// ******************************* DECODEPIXEL ******************************** 
    /// ***** nhung sizeX chan se nho hon sizeX le nhung sizeX >= SCAN_WIDTH_COVER 
    /// ***** hinh se ngang rong va se nho hon trong 1 page
    /// ***** nhung sizeY chan se nho hon sizeY le nhung sizeY > SCAN_HEIGHT_COVER 
    /// ***** hinh se doc rong va nho hon trong 1 page
    ///********************************************************************************
    /// </summary>
    public enum DECODEPIXEL
    {
        /// <summary>
        /// Explicit sizes that are used as numbers, so changing one changes the decoded pixel size.
        /// Member order does not follow value order.
        /// </summary>
        CHILD = 86,
        ORIGINAL = 116,
        SCAN = 90,
        DISPLAY = 1660
    }
}
