/*
 * Keeps one process-wide cloud session, created when the type is first used and reached through
 * Current. Reset clears the services, password, user name and credentials but leaves Proxy and
 * Settings as they were.
 */
using System.Net;

namespace BRIVANIA.Entity
{
	public class ClouldContext
	{
		private static ClouldContext current = new ClouldContext();
        public ICredentials Credentials { get; set; }
        public IWebProxy Proxy { get; set; }
        public ListService Services { get; set; }
        public ClouldSettings Settings { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public static ClouldContext Current
        {
            get { return current; }
        }

        public static void Reset()
        {
            current.Services = null;
            current.Password = null;
            current.UserName = null;
            current.Credentials = null;
        }
	}
}
