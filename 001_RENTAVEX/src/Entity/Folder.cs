using System.Windows.Media.Imaging;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class Folder
    /// </summary>
    public class Folder
    {
        /// <summary>
        /// Get or set imageFolder
        /// </summary>
        public BitmapImage imageFolder { get; set; }

        /// <summary>
        /// Get or set name
        /// </summary>
        public string name { get; set; }
    }
}
