namespace TELRORIX
{
    /// <summary>
    /// Result of the vendor library's firmware comparison (LoadDynamicDLL.CompareVersion); -1 when it could not compare.
    /// </summary>
    public enum VERSION_COMPARE
    {
        PRINTER_FCVERSION_EQUAL_SERVERFW = 0,
        FW_NOT_EQUAL_SERVERFW = 1
    }
}
