namespace EvdaRel.Model.Wia
{
    /// <summary>
    /// The definition of Wia connect by type
    /// Unknown
    /// USB
    /// LAN
    /// WSD
    /// UsbOrLan
    /// </summary>
    public enum WiaConnectionType
    {
        /// <summary>
        /// Unknown connection.
        /// </summary>
        Unknown,

        /// <summary>
        /// A scanner connected via USB
        /// </summary>
        USB,

        /// <summary>
        /// A scanner connected via LAN
        /// </summary>
        LAN,

        /// <summary>
        /// A scanner connected via WSD
        /// </summary>
        WSD,

        /// <summary>
        /// A scanner connected via USB or LAN
        /// </summary>
        UsbOrLan,
    }
}
