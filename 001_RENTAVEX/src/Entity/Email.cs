/*
 * Shared holder for a single email address.
 */
namespace RENTAVEX.Entity
{
    public class Email
    {
        private static Email m_instance;
        public static Email Instance
        {
            // The first read creates the object, and every later read returns that same one.
            get { return m_instance ?? (m_instance = new Email()); }
        }

        /// <summary>
        /// AddressMail
        /// </summary>
        public string EmailAddress { get; set; }
    }
}
