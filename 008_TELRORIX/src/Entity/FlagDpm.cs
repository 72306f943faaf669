/*
 * Shared holder for one Command string; CreateInstance builds the object on its first call and
 * returns that same object on every later call, so all callers read and write one Command.
 */
namespace TELRORIX.Entity
{
    /// <summary>
    /// DpmStatusInformation
    /// </summary>
    public class FlagDpm
    {
        #region == Define ==
        private static FlagDpm m_instance = null;
        #endregion

        #region == Constructor ==
        /// <summary>
        /// DpmFactory
        /// </summary>
        public static FlagDpm CreateInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FlagDpm();
            }

            return m_instance;
        }
        #endregion

        #region == Properties ==
        public string Command { get; set; }
        #endregion

    }
}
