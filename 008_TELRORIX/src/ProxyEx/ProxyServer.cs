/*
 * Behaves like ProxyCYMEREL: both checks go to a private ProxyUtility, and SaveProxyToCredential
 * returns false without writing any credential.
 */
using TELRORIX.CredentialMangement;

namespace TELRORIX.ProxyEx
{
    public class ProxyServer : IProxy
    {
        ProxyUtility proxyUtility = new ProxyUtility();
        public bool CheckBypassedProxy(string Url)
        {
             return proxyUtility.CheckBypassedProxy(Url);
        }
        public SERVERSTATUS CheckProxy(string Url)
        {
            return proxyUtility.CheckProxyFromServer(Url);
        }

       public bool SaveProxyToCredential()
        {
            return false;
        }
    }
}
