namespace LORRENIX
{
    /// <summary>
	/// Error code for Account manager.
    /// </summary>
    enum ERRORCODE
    {

        /// <summary>
        /// Failures are negative and success is zero, so callers can test for less than zero.
        /// </summary>
        TIMEOUT = -3,           /* Time out */
        NETWORK_ERROR = -2,     /* Netwrok error */
        ACCOUNT_INCORRECT = -1, /* Account incorrect */
        SUCCESS = 0,            /* Success */
    };
}
