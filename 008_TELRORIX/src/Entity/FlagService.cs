/*
 * Shared holder for two status strings, ServiceStatus and ServiceStatusDownLoad; CreateInstance
 * builds the object on its first call and returns it afterwards, so every caller sees the same
 * values.
 */
namespace TELRORIX.Entity
{
    /// <summary>
    /// FlagService
    /// </summary>
    public class FlagService
    {
        #region == Define ==
        private static FlagService m_instance = null;
        #endregion

        #region == Constructor ==
        /// <summary>
        /// FlagService
        /// </summary>
        public static FlagService CreateInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FlagService();
            }

            return m_instance;
        }
        #endregion

        #region == Properties ==
        public string ServiceStatus { get; set; }
        public string ServiceStatusDownLoad { get; set; }
        #endregion

    }
}
