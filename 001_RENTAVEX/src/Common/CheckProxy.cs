/*
 * Probes a URL with one HTTP request and turns the outcome into a status code. When a user name or
 * password is stored in Proxy.Instance, the request goes through the system proxy for that URL
 * with those credentials. The first overload reacts to a 407 by opening the MessageProxy dialog,
 * which writes new credentials into the same shared Proxy.Instance, and then retries itself. The
 * second overload has no UI and returns PROXY_AUTHENTICATION_REQUIRED instead. Both call
 * ProxyInformation.WriteProxy only after a successful response.
 */
using System;
using RENTAVEX.View;
using TELRORIX;
using TELRORIX.Common;
using System.Net;

namespace RENTAVEX.Common
{
    public class CheckProxy
    {
        /// <summary>
        /// Function Check Priority Run With Config
        /// </summary>
        public static TELRORIX.SERVERSTATUS IsNeedProxy(string url, double width, bool isSetting, bool isShowCenter = false)
        {
            // Stays NOTDEFINE only when a 407 dialog closes without OK, since every other path
            // assigns a status.
            TELRORIX.SERVERSTATUS status = TELRORIX.SERVERSTATUS.NOTDEFINE;
            try
            {
                LogCtrl.WritelogInfo(string.Format(LogMessage.CHECK_PROXY_IS_NEED_PROXY, url, isSetting.ToString()));

                // A non-HTTP scheme makes this cast throw, and a malformed URL makes Create throw;
                // neither is a WebException, so both end as DISCONNECTED.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Credentials = CredentialCache.DefaultCredentials;
                // The connection is closed after this single probe instead of being kept for
                // reuse.
                request.KeepAlive = false;
                // Stored credentials are applied when either the name or the password is
                // non-empty.
                if (!string.IsNullOrEmpty(TELRORIX.Entity.Proxy.Instance.UserName) || !string.IsNullOrEmpty(TELRORIX.Entity.Proxy.Instance.PassWord))
                {
                    // GetProxy returns the address the current proxy setting would use for this
                    // URL; wrapping it in a new WebProxy lets the stored credentials be attached.
                    WebProxy proxy = new WebProxy(request.Proxy.GetProxy(new Uri(url)));
                    proxy.Credentials = new NetworkCredential(TELRORIX.Entity.Proxy.Instance.UserName,
                        TELRORIX.Entity.Proxy.Instance.PassWord);
                    request.Proxy = proxy;
                }

                LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_START);
                // GetResponse throws a WebException for error statuses such as 407 or 500, so
                // those cases are handled in the catch block.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_END);
                // An exception from WriteProxy or Close still sends control to the catch block, so
                // it can still change this status.
                status = TELRORIX.SERVERSTATUS.SUCCESSFULLY;

                // write proxy 
                TELRORIX.Common.ProxyInformation.WriteProxy();
                response.Close();
            }
            catch (Exception err)
            {
                LogCtrl.WritelogInfo(err);
                WebException err2 = err as WebException;
                // Response is null when no HTTP reply arrived, such as a name-resolution failure,
                // a refused connection or a timeout, and for any exception that is not a
                // WebException.
                HttpWebResponse response = err2 != null ? (HttpWebResponse)err2.Response : null;
                if (response == null)
                {
                    status = TELRORIX.SERVERSTATUS.DISCONNECTED;
                    return status;
                }
                System.Net.HttpStatusCode errorCode = response.StatusCode;
                response.Close();
                if (errorCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
                {
                    // When the user confirms, the modal dialog writes the new credentials into
                    // Proxy.Instance, and the recursive call applies them. For example 407, then
                    // OK, then 200 returns SUCCESSFULLY. Retries continue as long as the proxy
                    // keeps answering 407 and the user keeps confirming.
                    var messageProxy = new MessageProxy(width, isSetting, isShowCenter);
                    messageProxy.ShowDialog();
                    if (messageProxy.MessageResult == RENTAVEX.Common.MessageUtils.MessageResult.OK)
                    {
                        status = IsNeedProxy(url, width, isSetting, isShowCenter);
                    }
                }
                else
                {
                    // Every other HTTP error code, such as 401, 404 or 500, maps to SERVER_ERROR.
                    status = TELRORIX.SERVERSTATUS.SERVER_ERROR;
                }
            }
            return status;
        }
        /// <summary>
        /// Function Check Priority Run With Config Local install PackageBase
        /// </summary>
        public static TELRORIX.SERVERSTATUS IsNeedProxy(string url)
        {
            // Same probe without any UI: a 407 comes back as PROXY_AUTHENTICATION_REQUIRED, so the
            // caller decides how to obtain credentials. This overload does not log the URL.
            TELRORIX.SERVERSTATUS status = TELRORIX.SERVERSTATUS.NOTDEFINE;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Credentials = CredentialCache.DefaultCredentials;
                request.KeepAlive = false;
                if (!string.IsNullOrEmpty(TELRORIX.Entity.Proxy.Instance.UserName) || !string.IsNullOrEmpty(TELRORIX.Entity.Proxy.Instance.PassWord))
                {
                    WebProxy proxy = new WebProxy(request.Proxy.GetProxy(new Uri(url)));
                    proxy.Credentials = new NetworkCredential(TELRORIX.Entity.Proxy.Instance.UserName,
                        TELRORIX.Entity.Proxy.Instance.PassWord);
                    request.Proxy = proxy;
                }

                LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_START);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_END);
                status = TELRORIX.SERVERSTATUS.SUCCESSFULLY;
                
                // write proxy 
                TELRORIX.Common.ProxyInformation.WriteProxy();
                response.Close();
            }
            catch (Exception err)
            {
                // Write log when agent request failed and get StatusCode
                LogCtrl.WritelogInfo(err);
                WebException err2 = err as WebException;
                HttpWebResponse response = err2 != null ? (HttpWebResponse)err2.Response : null;
                // The numbered log markers show which branch of the failure handling ran.
                LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_1);
                if (response == null)
                {
                    status = TELRORIX.SERVERSTATUS.DISCONNECTED;
                    return status;
                }
                LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_2);
                System.Net.HttpStatusCode errorCode = response.StatusCode;
                response.Close();
                if (errorCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
                {
                    status = TELRORIX.SERVERSTATUS.PROXY_AUTHENTICATION_REQUIRED;
                }
                else
                {
                    status = TELRORIX.SERVERSTATUS.SERVER_ERROR;
                }
                // Concatenation writes the enum member's name into the log.
                LogCtrl.WritelogInfo(LogMessage.CHECK_PROXY_IS_NEED_PROXY_3 + status);
            }
            return status;
        }
    }
}
