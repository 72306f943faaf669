/*
 * Shared object, created on first access of Instance, that holds the last update-service check as
 * a string.
 */
namespace TELRORIX.Entity
{
    public class General
    {
        private static General m_instance;
        public static General Instance
        {
            get { return m_instance ?? (m_instance = new General()); }
        }

        public string UpdateServiceLastCheck { get; set; }
    }
}
