using TELRORIX;

namespace TELRORIX.ProxyEx
{
    /// <summary>
    /// Proxy checks used before network access. CheckProxy reports the result as a SERVERSTATUS
    /// rather than a bool, so callers can tell proxy authentication, disconnection and server
    /// faults apart.
    /// </summary>
    public interface IProxy
    {
        /// <summary>
        /// Check for URL does not use Proxy
        /// </summary>
        /// <param name="Url">Url of link need to check</param>
        /// <returns>
        /// True: if link is not use Proxy else
        /// False
        /// </returns>
        bool CheckBypassedProxy(string Url);
        /// <summary>
        /// Check status of internet connection
        /// </summary>
        /// <param name="Url">Url for a test connection</param>
        /// <returns>SERVERSTATUS</returns>
        SERVERSTATUS CheckProxy(string Url);
        /// <summary>
        /// Save Proxy username to Credential Manager Windows
        /// </summary>
        /// <returns>True if save not exist or update success, else fail</returns>
        bool SaveProxyToCredential();

    }
}
