/*
 * Wraps the outcome of a service call: either an object built in memory or a raw HTTP response
 * whose JSON body is parsed only when asked for, through JsonParser.
 */
using System;
using System.Net;

namespace RENTAVEX.Controller.DocHubManager
{
    public class ClouldResult<T>
    {
        public T Object { get; set; }

        public RENTAVEX.Entity.ClouldResponse Response
        {
            get;
            set;
        }

        public HttpStatusCode HttpCode
        {
            get
            {
                if (Response != null)
                    return Response.HttpResponse.StatusCode;

                return HttpStatusCode.OK;
            }
        }

        /// <summary>
        /// Only an exact 200 counts as success, so 201 or 204 give false, and so does a missing
        /// response.
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                if (Response != null
                    && Response.HttpResponse != null
                    && Response.HttpResponse.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// When a response is present, Object is ignored and the response body is deserialized
        /// instead.
        /// </summary>
        public T ReadObject()
        {
            if (Response == null)
                return Object;

            return JsonParser.Parse<T>(Response);
        }
    }
}
