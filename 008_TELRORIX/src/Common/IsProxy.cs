/*
 * Probes a URL with one HTTP request and maps the outcome to a SERVERSTATUS value. A successful
 * response yields SUCCESSFULLY and calls ProxyInformation.WriteProxy. A failure is logged, then
 * classified by whether an HTTP response came back and by its status code. Proxy credentials are
 * read from the shared Entity.Proxy.Instance on every call.
 */
using System;
using System.Net;

namespace TELRORIX.Common
{
    public class IsProxy
    {
        /// <summary>
        /// input: String url check server proxy
        /// output:
        /// return SERVERSTATUS of the connection to the url
        /// </summary>
        public static SERVERSTATUS IsNeedProxy(String url)
        {
            //Default SERVERSTATUS
            SERVERSTATUS retVal = SERVERSTATUS.NOTDEFINE;
            try
            {

                System.Net.Security.RemoteCertificateValidationCallback validationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                // This sets the process-wide callback, so it applies to every later HTTPS request,
                // not just this probe; it accepts a certificate only when there are no policy
                // errors.
                ServicePointManager.ServerCertificateValidationCallback = validationCallback;

                HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Credentials = CredentialCache.DefaultCredentials;

                // Without a persistent connection, each check opens a fresh connection instead of
                // reusing one.
                request.KeepAlive = false;
                //Use in case PROXY USER OR PW IS NOT EMPTY
                if (!(String.IsNullOrEmpty(Entity.Proxy.Instance.UserName) &&
                    String.IsNullOrEmpty(Entity.Proxy.Instance.PassWord)))
                {
                    // Runs when either the user name or the password is set; it wraps the proxy
                    // address that the default proxy resolves for this URL.
                    WebProxy myProxy = new WebProxy(request.Proxy.GetProxy(new Uri(url)));
                    myProxy.Credentials = new System.Net.NetworkCredential(Entity.Proxy.Instance.UserName,
                        Entity.Proxy.Instance.PassWord);
                    request.Proxy = myProxy;
                }
                //Get Response
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                retVal = SERVERSTATUS.SUCCESSFULLY;
                //Write Proxy
                ProxyInformation.WriteProxy();
                response.Close();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogInfo(String.Format(LogMessage.MSG_IS_NEED_PROXY, ex.ToString(), url));
                WebException WE = ex as WebException;
                HttpWebResponse errorResponse = WE == null ? null : WE.Response as HttpWebResponse;
                // A null response covers non-Web exceptions and failures with no HTTP reply, such
                // as timeouts.
                if (errorResponse == null)
                {
                    retVal = SERVERSTATUS.PROXY_ERROR;
                    return retVal;
                }
                LogCtrl.WritelogInfo(String.Format(LogMessage.MSG_IS_NEED_PROXY_STATUS_CODE, errorResponse.StatusCode.ToString()));
                // For example, 407 maps to PROXY_AUTHENTICATION_REQUIRED, while 404 or 500 map to
                // SERVER_ERROR.
                switch (errorResponse.StatusCode)
                {
                    case HttpStatusCode.ProxyAuthenticationRequired:
                        retVal = SERVERSTATUS.PROXY_AUTHENTICATION_REQUIRED;
                        break;
                    default:
                        retVal = SERVERSTATUS.SERVER_ERROR;
                        break;
                }
                errorResponse.Close();
            }
            return retVal;
        }
    }
}
