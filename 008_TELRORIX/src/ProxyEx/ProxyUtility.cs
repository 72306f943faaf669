/*
 * Checks whether a URL goes through the system proxy, probes a URL with one HTTP request and maps
 * the outcome to a SERVERSTATUS, keeps the proxy user name and password in the shared
 * Proxy.Instance in step with a generic Windows credential, and tests local administrator
 * membership. ReadProxy fills Proxy.Instance from the credential, so it has to run before
 * CheckProxyFromServer for the probe to use saved proxy credentials. DeleteProxy blanks those
 * values and SaveProxyToCredential writes them back only when remembering is on. Each method logs
 * its exceptions and returns false or a status instead of throwing.
 */
using System;
using System.Net;
using TELRORIX.Entity;
using TELRORIX.CredentialMangement;
using System.Net.NetworkInformation;
using System.Printing;

namespace TELRORIX.ProxyEx
{
    public class ProxyUtility
    {
        private static System.Net.Security.RemoteCertificateValidationCallback RemoteCallback;
        /// <summary>
        /// Asks the process default proxy whether this URL skips it; a null or malformed URL makes
        /// new Uri throw inside the try, so the result is false.
        /// </summary>
        public bool CheckBypassedProxy(String Url)
        {
            try
            {
                IWebProxy proxy = WebRequest.DefaultWebProxy;
                
                return proxy.IsBypassed(new Uri(Url));
            }
            catch(Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Sends one request with keep-alive off, a 2000 ms timeout and default credentials, then
        /// maps the outcome: a response gives SUCCESSFULLY, HTTP 407 gives
        /// PROXY_AUTHENTICATION_REQUIRED, another HTTP error status gives SERVER_ERROR, no reply
        /// gives DISCONNECTED, and another exception before a status is set, such as a malformed
        /// URL, leaves NOTDEFINE.
        /// </summary>
        public SERVERSTATUS CheckProxyFromServer(string Url)
        {
            SERVERSTATUS retCode = SERVERSTATUS.NOTDEFINE;
            try
            {
                WebProxy myProxy;
                // This assignment is process-wide: every later HTTPS request in the process
                // accepts only certificates with no SSL policy errors, not just this probe.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(Url);
                webRequest.Credentials = CredentialCache.DefaultCredentials;
                webRequest.KeepAlive = false;
                webRequest.Timeout = 2000;
                // With a user name or password set, the address the default proxy would pick for
                // this URL is wrapped in a new WebProxy carrying them; otherwise the default proxy
                // stays.
                if (!String.IsNullOrEmpty(Proxy.Instance.UserName) || !String.IsNullOrEmpty(Proxy.Instance.PassWord))
                {
                    myProxy= new WebProxy(webRequest.Proxy.GetProxy(new Uri(Url)));
                    myProxy.Credentials = new NetworkCredential(Proxy.Instance.UserName, Proxy.Instance.PassWord);
                    webRequest.Proxy = myProxy;
                }
                Common.LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_START);
                // With no network interface up the request is not sent and the status is still
                // SUCCESSFULLY.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                    {
                        Common.LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_END);
                        retCode = SERVERSTATUS.SUCCESSFULLY;
                        response.Close();
                    }
                }
                else
                {
                    retCode = SERVERSTATUS.SUCCESSFULLY;
                }
            }
            catch (WebException ex)
            {
                Common.LogCtrl.WritelogInfo(ex);
                // Response is null when no HTTP reply arrived, for example after the timeout or a
                // failed name lookup, and that case is reported as DISCONNECTED.
                HttpWebResponse response = ex.Response as HttpWebResponse;
                Common.LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_1);
                if (response == null)
                {
                    return (retCode = SERVERSTATUS.DISCONNECTED);
                }
                Common.LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_2);
                switch (response.StatusCode)
                {
                    case HttpStatusCode.ProxyAuthenticationRequired:
                        retCode = SERVERSTATUS.PROXY_AUTHENTICATION_REQUIRED;
                        break;
                    default:
                        retCode = SERVERSTATUS.SERVER_ERROR;
                        break;

                }
                response.Close();
                Common.LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_3 + retCode);
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
            }
            return retCode;
        }

        /// <summary>
        /// Loads the generic credential targeted at the current Windows user name and copies it
        /// into Proxy.Instance only when both its user name and password are non-empty; otherwise
        /// the shared values stay. Returns true even when nothing was copied, false only after a
        /// logged exception.
        /// </summary>
        public bool ReadProxy()
        {
            try
            {
                string username = System.Environment.UserName;
                Credential cred = new Credential
                {
                    Target = username,
                    Type = CredentialType.Generic,
                };

                cred.Load();
                if (!string.IsNullOrEmpty(cred.Username) && !string.IsNullOrEmpty(cred.Password))
                {
                    Proxy.Instance.UserName = cred.Username;
                    Proxy.Instance.PassWord = cred.Password;
                }
                cred.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
                return false;
            }
           
        }

        /// <summary>
        /// Deletes the credential targeted at the current Windows user name, then blanks both
        /// shared values; if Delete throws, they are left unchanged and false is returned.
        /// </summary>
        public bool DeleteProxy()
        {
            try
            {
                string username = System.Environment.UserName;
                Credential cred = new Credential
                {
                    Target = username,
                    Type = CredentialType.Generic,
                };
                cred.Delete();
                cred.Dispose();
                Entity.Proxy.Instance.UserName = string.Empty;
                Entity.Proxy.Instance.PassWord = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves, with enterprise persistence, only when ProxyRemember is exactly "1" and both
        /// shared values are non-empty; otherwise nothing is written and false is returned.
        /// </summary>
        public bool SaveProxyToCredential()
        {
            try
            {
                if (Proxy.Instance.ProxyRemember == "1" && !string.IsNullOrEmpty(Proxy.Instance.UserName) && !string.IsNullOrEmpty(Proxy.Instance.PassWord))
                {
                    string username = System.Environment.UserName;
                    Credential cred = new Credential(Proxy.Instance.UserName, Proxy.Instance.PassWord, username, CredentialType.Generic);
                    cred.PersistanceType = PersistanceType.Enterprise;
                    cred.Save();
                    cred.Dispose();
                    return true;
                }
                else
                {
                    Common.LogCtrl.WritelogInfo("ProxyInformation/WriteProxy PC not connect with network so can not write proxy infor");
                    return false;
                }
            
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Finds the name as a SAM account in the domain and compares it, upper-cased, with each
        /// member of the local Administrators group, nested groups expanded by GetMembers(true). A
        /// name not found in the domain never matches; failures such as an unreachable domain are
        /// logged and give false.
        /// </summary>
        public bool IsAdministrator(string username)
        {
            try
            {
                using (System.DirectoryServices.AccountManagement.PrincipalContext pc = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Machine, Environment.MachineName))
                using (System.DirectoryServices.AccountManagement.PrincipalContext pcDomain = new System.DirectoryServices.AccountManagement.PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Domain))
                {
                    System.DirectoryServices.AccountManagement.UserPrincipal user = System.DirectoryServices.AccountManagement.UserPrincipal.FindByIdentity(pcDomain, System.DirectoryServices.AccountManagement.IdentityType.SamAccountName, username);
                    System.DirectoryServices.AccountManagement.GroupPrincipal allAdminUsers = System.DirectoryServices.AccountManagement.GroupPrincipal.FindByIdentity(pc, "Administrators");

                    foreach (System.DirectoryServices.AccountManagement.UserPrincipal adminUser in allAdminUsers.GetMembers(true))
                    {
                        if (user != null && user.SamAccountName.ToUpper() == adminUser.SamAccountName.ToUpper())
                            return true;
                    }
                    return false;

                }
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
                return false;
            }
        }
    }
}
