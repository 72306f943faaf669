using System.Windows;
using System.Windows.Media;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ResizeLayoutData
    /// </summary>
    public class ResizeLayoutData
    {
        /// <summary>
        /// Get or set BoderWitdh
        /// </summary>
        public double BoderWitdh { get; set; }

        /// <summary>
        /// Get or set BoderHeight
        /// </summary>
        public double BoderHeight { get; set; }

        /// <summary>
        /// Get or set ImageWitdh
        /// </summary>
        public double ImageWitdh { get; set; }

        /// <summary>
        /// Get or set ImageHeight
        /// </summary>
        public double ImageHeight { get; set; }

        /// <summary>
        /// Get or set BoderMargin
        /// </summary>
        public Thickness BoderMargin { get; set; }

        /// <summary>
        /// Get or set ImageSource
        /// </summary>
        public ImageSource ImageSource { get; set; }
    }
}
