/*
 * Builds an HTTP request from a base URL plus escaped query parameters and runs it synchronously
 * with HttpWebRequest's default GET method, returning the raw HttpWebResponse wrapped in a
 * ClouldResponse. Callers add parameters with AddQueryParameter before calling RequestAsync.
 * BuildQueryRequest joins those parameters onto Url, and CreateHttpWebRequest applies the
 * context's credentials and proxy. The timeout is read from AppSettings.SearchTimeOut in seconds
 * and falls back to a constant.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Windows;
using System.Security.Cryptography.X509Certificates;

using RENTAVEX.Entity;
using RENTAVEX.Controller.DocHubManager;
using TELRORIX;

namespace RENTAVEX.Controller.DocHubManager
{
    public class ClouldService : IClouldService
    {
        // Function requset file from service with method convenience
        #region variables

        private List<QueryParameter> queryParameters { get; set; }

        /// <summary>
        /// Holds the base address; BuildQueryRequest appends parameters to it, and an existing '?'
        /// changes how the first one is joined.
        /// </summary>
        public string Url { get; set; }

        ClouldContext context;

        #endregion variables

        #region public functions

        public static ClouldService CreateService(string url, ClouldContext context)
        {
            return new ClouldService(url, context);
        }

        #endregion

        public ClouldService(string url, ClouldContext context)
        {
            this.Url = url;
            this.queryParameters = new List<QueryParameter>();
            this.context = context;
        }

        /// <summary>
        /// Key and value are both percent-escaped here, so BuildQueryRequest appends them
        /// unchanged; for example a value 'a b&amp;c' is stored as 'a%20b%26c'.
        /// </summary>
        public void AddQueryParameter(string key, string value)
        {
            string name = Uri.EscapeDataString(key);
            string vau = Uri.EscapeDataString(value);

            this.queryParameters.Add(new QueryParameter(name, vau));
        }

        public virtual ClouldResponse RequestAsync()
        {
            ClouldResponse response = new ClouldResponse();
            Uri uri;
            string query = BuildQueryRequest();
            // A query that is not an absolute URI returns a response with no HttpResponse, which
            // ClouldResult reports as not successful.
            if (!Uri.TryCreate(query, UriKind.Absolute, out uri))
                return response;
            HttpWebRequest request = CreateHttpWebRequest(this.context, uri);
            int numberTimeOut = 0;
            // SearchTimeOut is read as whole seconds, so '30' gives a 30000 ms timeout. An empty,
            // unparsable, zero or negative value falls back to Constant.SET_CLOUD_TIMEOUT seconds.
            string searchTimeOut = TELRORIX.Entity.AppSettings.CreateInstance().SearchTimeOut;
            if (!string.IsNullOrEmpty(searchTimeOut))
            {
                Int32.TryParse(searchTimeOut, out numberTimeOut);
            }
            request.Timeout = (numberTimeOut > 0 ? numberTimeOut : Constant.SET_CLOUD_TIMEOUT) * 1000;
            // GetResponse blocks the calling thread, and on HTTP error statuses or timeouts it
            // throws a WebException that is not caught here.
            HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();

            response.HttpResponse = httpResponse;

            return response;
        }

        public static HttpWebRequest CreateHttpWebRequest(ClouldContext context, Uri uri)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            
            // ServerCertificateValidationCallback is a static ServicePointManager property, so
            // this assignment applies to every HTTPS request in the application domain, not just
            // this one.
            ServicePointManager.ServerCertificateValidationCallback = AcceptAllCertifications;
            if (context.Credentials != null)
            {
                request.Credentials = context.Credentials;
                request.PreAuthenticate = true;
            }

            if (context.Proxy != null)
                request.Proxy = context.Proxy;

            return request;
        }

        #region private function

        /// <summary>
        /// Accepts a server certificate only when the TLS handshake reported no policy errors, such
        /// as a name mismatch or an untrusted chain.
        /// </summary>
        public static bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        #endregion private functions


        /// <summary>
        /// Example: Url 'X' with id=5 and then part=content gives 'X?id=5&amp;part=content'. If Url
        /// already contains '?', the first pair is joined with '&amp;' instead, as in
        /// 'X?a=1&amp;id=5&amp;part=content'. With no parameters, Url is returned unchanged.
        /// </summary>
        public string BuildQueryRequest()
        {
            if (queryParameters.Count == 0)
                return Url;

            StringBuilder builder = new StringBuilder(Url);
            bool isFirst = !Url.Contains("?");

            foreach (QueryParameter query in queryParameters)
            {
                if (isFirst)
                {
                    builder.Append("?");
                    builder.Append(query.Name);
                    builder.Append("=");
                    builder.Append(query.Value);

                    isFirst = false;
                }
                else
                {
                    builder.Append("&");
                    builder.Append(query.Name);
                    builder.Append("=");
                    builder.Append(query.Value);
                }
            }

            return builder.ToString();
        }
    }
}
