/*
 * Carries the raw HttpWebResponse returned by a cloud request.
 */
using System.Net;

namespace RENTAVEX.Entity
{
    public class ClouldResponse
    {
        public HttpWebResponse HttpResponse { get; set; }
    }
}
