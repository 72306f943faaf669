/*
 * Wraps a single HttpWebResponse so it can be passed around as one object.
 */
using System.Net;

namespace BRIVANIA.Entity
{
	public class ClouldResponse
	{
        public HttpWebResponse HttpResponse { get; set; }
	}
}
