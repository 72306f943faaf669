/*
 * Holds process-wide connection state for the cloud service in one static instance reached through
 * Current: credentials, proxy, service list, settings and login. Reset clears the login-related
 * fields but leaves Proxy and Settings in place.
 */
using System.Net;

namespace RENTAVEX.Entity
{
    public class ClouldContext
    {
        public ICredentials Credentials { get; set; }

        public IWebProxy Proxy { get; set; }
        public ListService Services { get; set; }

        public ClouldSettings Settings { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        private static ClouldContext current = new ClouldContext();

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
