using System.Windows.Media;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ImageSources
    /// </summary>
    public class ImageSources
    {
        /// <summary>
        /// Get or set ImageID
        /// </summary>
        public string ImageID { get; set; }

        /// <summary>
        /// Geter or Setter Bitmap
        /// </summary>
        public ImageSource Bitmap { get; set; }

        /// <summary>
        /// Geter or Setter Stretch
        /// </summary>
        public Stretch Stretch { get; set; }
    }
}
