using System.Net;
using BRIVANIA.Entity;

namespace BRIVANIA.Controller.DocHubManager
{
    /// <summary>
    /// Represents the result of a request to a DHO Cloud instance
    /// </summary>
    /// <typeparam name="T">An IClouldObject that was returned from the server</typeparam>
    public class ClouldResult<T>
    {
        public T Object { get; set; }

        public ClouldResponse Response { get; set; }

        /// <summary>
        /// With no HTTP response, OK is reported, so check IsSuccess rather than HttpCode to detect
        /// a failed or empty request.
        /// </summary>
        public HttpStatusCode HttpCode
        {
            get
            {
                if (Response != null && Response.HttpResponse != null)
                {
                    return Response.HttpResponse.StatusCode;
                }
                return HttpStatusCode.OK;
            }
        }

        /// <summary>
        /// Only status 200 counts; other 2xx codes such as 201 or 204 are treated as failure.
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                if (Response != null && Response.HttpResponse != null && Response.HttpResponse.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the response from the server and throws an exception if there was an error
        /// </summary>
        public T ReadObject()
        {
            // When no response exists, the preset Object is returned, which is default(T) unless
            // it was set.
            if(Response == null)
            {
                return Object;
            }
            return JsonParser.Parse<T>(Response);
        }
    }
}
