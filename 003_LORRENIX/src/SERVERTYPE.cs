namespace LORRENIX
{
    /// <summary>
	/// Which type of server.
    /// PRINTER: Printer or multi function printer.
    /// REPOSITORY: Cloud storage service.
    /// NOTDEFINED: Not recognized.
    /// </summary>
    public enum SERVERTYPE
    {

        /// <summary>
        /// Explicit values keep NOTDEFINED as zero, so default instances read as not defined.
        /// </summary>
        PRINTER = 2, REPOSITORY = 1, NOTDEFINED = 0
    };
}
