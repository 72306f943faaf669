namespace TELRORIX.Entity
{
    /// <summary>
    /// Proxy credentials shared across the program through Instance. The lazy creation is
    /// unsynchronized, the same as AppSettings.
    /// </summary>
    public class Proxy
    {
        private static Proxy m_instance = null;

        public static Proxy Instance
        {
            get
            {             
                return m_instance ?? (m_instance = new Proxy());
            }
        }
        
        public string UserName { get; set; }

        /// <summary>
        /// Held as plain text in memory.
        /// </summary>
        public string PassWord { get; set; }

        public string ProxyRemember { get; set; }

        /// <summary>
        /// "1" when the service asks the user to enter the proxy account (Proxy.ini).
        /// </summary>
        public string ServiceRequest { get; set; }
 
    }
}
