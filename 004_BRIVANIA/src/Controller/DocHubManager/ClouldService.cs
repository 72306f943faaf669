using System.Collections.Generic;
using System.Net;
using System.Text;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using BRIVANIA.Entity;

namespace BRIVANIA.Controller.DocHubManager
{
    /// <summary>
    /// Represents an open session for communication between the DHO Cloud service and another web service.
    ///
    /// </summary>
    public class ClouldService : IClouldService
    {
        public string Url { get; set; }
        private List<QueryParameter> queryParameters { get; set; }
        private ClouldContext context;

        public static ClouldService CreateService(string url, ClouldContext context)
        {
            return new ClouldService(url, context);
        }

        /// <summary>Creates a new instance of the ClouldService</summary>
        /// <param name="context">The context that will be used for this service</param>
        public ClouldService(string url, ClouldContext context)
        {
            Url = url;
            queryParameters = new List<QueryParameter>();

            this.context = context;
        }

        /// <summary>
        /// Adds a query parameter to the request, the entries will be escapted automatically.
        /// </summary>
        /// <param name="key">The name of the parameter</param>
        /// <param name="value">The value of the parameter</param>
        public void AddQueryParameter(string key, string value)
        {
            // Escaping happens here, so BuildQueryRequest must not escape again; a null key or
            // value throws ArgumentNullException.
            var escapedKey = Uri.EscapeDataString(key);
            var escapedValue = Uri.EscapeDataString(value);
            queryParameters.Add(new QueryParameter(escapedKey, escapedValue));
        }

        /// <summary>
        /// Performs an blocking request to the service.
        /// </summary>
        /// <returns>A ClouldResponse holding the HTTP response</returns>
        public virtual ClouldResponse RequestAsync()
        {
            // In spite of its name, this method blocks on GetResponse and throws WebException on
            // timeout or on any non-success status.
            var clouldResult = new ClouldResponse();
            Uri uri;
            // An unparseable or relative URL yields a response with a null HttpResponse, and
            // IsSuccess is then false.
            if (!Uri.TryCreate(BuildQueryRequest(), UriKind.Absolute, out uri))
            {
                // Return an empty result
                return clouldResult;
            }

            var request = CreateHttpWebRequest(this.context, uri);

            // The timeout text is fixed at "30", so 30 seconds is always used; the constant
            // applies only if parsing gave zero or less.
            int scan_timeout = 0;
            string timeout = "30";
            if (!string.IsNullOrEmpty(timeout))
            {
                Int32.TryParse(timeout, out scan_timeout);
            }
            // Timeout is in milliseconds, so 30 becomes 30000.
            request.Timeout = (scan_timeout > 0 ? scan_timeout : Constants.SET_CLOUD_TIMEOUT) * 1000;
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            clouldResult.HttpResponse = response;
            return clouldResult;
        }

        /// <summary>
        /// Creates a new HttpWebRequest for the uri, using the credentials
        /// and proxy of the context that is passed in
        /// </summary>
        /// <param name="context"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static HttpWebRequest CreateHttpWebRequest(ClouldContext context, Uri uri)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            // This sets a process-wide callback that affects every HTTPS request in the
            // application, not just this one.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);

            if (context.Credentials != null)
            {
                request.Credentials = context.Credentials;
                // PreAuthenticate sends credentials with later requests to the same URI instead of
                // waiting for a 401 challenge each time.
                request.PreAuthenticate = true;
            }

            // Without a context proxy, the system default proxy stays in use.
            if (context.Proxy != null)
            {
                request.Proxy = context.Proxy;
            }

            return request;
        }

        // Accepts the server certificate only when it passed validation
        public static bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Concatenates query paramaters to the URL if there are any
        /// query parameters, returns the Url if not
        /// </summary>
        /// <returns>a url that might have query parameters concatenated onto the end</returns>
        public string BuildQueryRequest()
        {
            if (queryParameters.Count == 0)
            {
                return Url;
            }

            var sb = new StringBuilder(Url);
            // If the URL already has a query, each parameter is appended with '&'. For example,
            // "a?x=1" plus k=v gives "a?x=1&k=v".
            var first = !Url.Contains("?");
            foreach (var queryParameter in queryParameters)
            {
                if (first)
                {
                    sb.Append("?");
                    sb.Append(queryParameter.Name);
                    sb.Append("=");
                    sb.Append(queryParameter.Value);
                    first = false;
                    continue;
                }
                sb.Append("&");     // add the '&' here because we already added the '?' or.. some '&'
                sb.Append(queryParameter.Name);
                sb.Append("=");
                sb.Append(queryParameter.Value);
            }

            return sb.ToString();
        }
    }
}
