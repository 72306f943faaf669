namespace LORRENIX
{
    /// <summary>
	/// The type of printer mode.
    /// </summary>
    enum PRINTERMODE
    {

        /// <summary>
        /// USB is zero, so a default-initialized value means USB.
        /// </summary>
        USB,
        NET_WORK,
        OTHER,
    };
}
