#region Namespaces


#endregion

namespace TELRORIX
{
    /// <summary>
    /// APPSETTING TITLE TYPE
    /// </summary>
    public enum APPSETTINGTYPE
    {
        /// <summary>
        /// Current printer
        /// </summary>
        CURRENT_PRINTER = 0,

        /// <summary>
        /// Lastest version
        /// </summary>
        LATEST_VERSION,

        /// <summary>
        /// General
        /// </summary>
        GENERAL,

        /// <summary>
        /// Default
        /// </summary>
        DEFAULT,

        /// <summary>
        /// Common update
        /// </summary>
        COMMONUPDATE,

        /// <summary>
        /// Document printer 201
        /// </summary>
        DOCUMENTPRINTER201,

        /// <summary>
        /// Document printer 212
        /// </summary>
        DOCUMENTPRINTER212,

        /// <summary>
        /// Document printer 2665
        /// </summary>
        DOCUMENTPRINTER2665,

        /// <summary>
        /// Common software
        /// </summary>
        COMMONSOFTWARE,

        /// <summary>
        /// FIRMWARE UPDATE
        /// </summary>
        FIRMWAREUPDATE,

        /// <summary>
        /// The lastcheckini
        /// </summary>
        LASTCHECKINI,

        /// <summary>
        /// The flag DPM
        /// </summary>
        FLAGDPM,

        /// <summary>
        /// The flag service
        /// </summary>
        FLAGSERVICE,

        /// <summary>
        /// The install
        /// </summary>
        INSTALL,

        /// <summary>
        /// The link support
        /// </summary>
        LINK_SUPPORT,

        /// <summary>
        /// The ALERT_DATA
        /// </summary>
        ALERT_DATA,

        /// <summary>
        /// The RENVELIN
        /// </summary>
        RENVELIN,

        /// <summary>
        /// Proxy (Proxy.ini)
        /// </summary>
        PROXY
    }

    /// <summary>
    /// BROWSE FILE ERROR
    /// </summary>
    enum BROWSEFILEERROR
    {
        /// <summary>
        /// The success
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        /// The net work error
        /// </summary>
        NETWORK_ERROR = -1,

        /// <summary>
        /// The folder error
        /// </summary>
        FOLDER_ERROR = -2,

        /// <summary>
        /// The value emty error
        /// </summary>
        VALUE_EMTY_ERROR = -3
    }

    /// <summary>
    /// BROWSE FILE TYPE
    /// </summary>
    public enum BROWSEFILETYPE
    {
        /// <summary>
        /// The local
        /// </summary>
        LOCAL = 0,

        /// <summary>
        /// The CYMEREL service
        /// </summary>
        CSBSERVICE
    }
}
