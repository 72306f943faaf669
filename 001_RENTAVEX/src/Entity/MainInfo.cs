using System.Windows;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class MainInfo
    /// </summary>
    public class MainInfo
    {
        /// <summary>
        /// MainInfo Member
        /// </summary>
        private static MainInfo m_instance;

        /// <summary>
        /// Create Instance
        /// </summary>
        /// <returns></returns>
        public static MainInfo CreateInstance()
        {
            // Lazy single instance without locking, so the first calls are expected on one thread.
            return m_instance ?? (m_instance = new MainInfo());
        }

        /// <summary>
        /// Get or set state
        /// </summary>
        public WindowState state { get; set; }

        /// <summary>
        /// Get or set topWin
        /// </summary>
        public double topWin { get; set; }

        /// <summary>
        /// Get or set leftWin
        /// </summary>
        public double leftWin { get; set; }

        /// <summary>
        /// Get or set widthWin
        /// </summary>
        public double widthWin { get; set; }

        /// <summary>
        /// Get or set heightWin
        /// </summary>
        public double heightWin { get; set; }

        /// <summary>
        /// Get or set maxWin
        /// </summary>
        public bool maxWin { get; set; }

    }
}
