using TELRORIX.Entity;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Class ResizeImageSize
    /// </summary>
    public class ResizeImageSize : PropertyChangeBase
    {
        /// <summary>
        /// Height member
        /// </summary>
        private int height;

        /// <summary>
        /// Width member
        /// </summary>
        private int width;

        /// <summary>
        /// MarginY 
        /// </summary>
        private double marginY;

        /// <summary>
        /// MarginX
        /// </summary>
        private double marginX;

        /// <summary>
        /// Constructor
        /// </summary>
        public ResizeImageSize()
        {
            // Starts at 1 by 1 rather than 0 by 0, so a size read before any real image is set
            // never holds a zero dimension.
            Width = 1;
            Height = 1;
        }

        /// <summary>
        /// Get or set Height
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                // SetProperty raises a change notification so bound layout follows the new height.
                SetProperty(ref height, value);
            }
        }

        /// <summary>
        /// Get or set Width
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                // SetProperty raises a change notification so bound layout follows the new width.
                SetProperty(ref width, value);
            }
        }

        /// <summary>
        /// Get or set MarginY 
        /// </summary>
        public double MarginY
        {
            get
            {
                return marginY;
            }
            set
            {
                // Vertical offset kept as double so fractional layout positions are not rounded.
                SetProperty(ref marginY, value);
            }
        }

        /// <summary>
        /// Get or set MarginX
        /// </summary>
        public double MarginX
        {
            get
            {
                return marginX;
            }
            set
            {
                // Horizontal offset kept as double so fractional layout positions are not rounded.
                SetProperty(ref marginX, value);
            }
        }
    }
}
