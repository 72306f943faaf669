/*
 * Shared holder for an install path and version as strings; CreateInstance creates the object on
 * its first call and returns that same object on each later call.
 */
namespace TELRORIX.Entity
{
    public class Install
    {
        #region == Define ==
        private static Install m_instance = null;
        #endregion

        #region == Constructor ==
        /// <summary>
        /// Install
        /// </summary>
        public static Install CreateInstance()
        {
            if (m_instance == null)
            {
                m_instance = new Install();
            }

            return m_instance;
        }
        #endregion

        #region == Properties ==
        public string Path { get; set; }
        public string Version { get; set; }
        #endregion

    }
}
