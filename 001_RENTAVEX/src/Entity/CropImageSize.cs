/*
 * Holds the state of a crop box: a default position and size, the current crop position and size,
 * and minimum and maximum sizes. The CropWidth and CropHeight setters clamp the value into the
 * min/max range and then raise ValueComplate(true). SetCrop instead stores both sizes unclamped
 * and raises ValueComplate(false). SetData sizes the crop and its maximum to a scanned image, and
 * Reset returns every size field to the Constant.MIN_CROP values.
 */
using System.Windows;
using TELRORIX;
using TELRORIX.Common;
using TELRORIX.Entity;

namespace RENTAVEX.Entity
{
    public class CropImageSize : PropertyChangeBase
    {
        public delegate void ChangeValueComplate(bool setCrop);
        public event ChangeValueComplate ValueComplate;

        /// <summary>
        /// Only the default position and size are set here. Crop, min and max stay 0, so the
        /// clamping setters pin any value to 0 until SetData or Reset runs.
        /// </summary>
        public CropImageSize()
        {
            this.SetProperty<double>(ref defaultX, 0, null);
            this.SetProperty<double>(ref defaultY, 0, null);
            this.SetProperty<double>(ref defaultWidth, Constant.MIN_CROP_WIDTH, null);
            this.SetProperty<double>(ref defaultHeight, Constant.MIN_CROP_HEIGHT, null);
        }

        /// <summary>
        /// After Reset, min and max are equal, so the clamping setters hold the crop at the
        /// MIN_CROP size until SetData raises the maximum.
        /// </summary>
        public void Reset()
        {
            this.SetProperty<double>(ref defaultX, 0, null);
            this.SetProperty<double>(ref defaultY, 0, null);
            this.SetProperty<double>(ref defaultWidth, Constant.MIN_CROP_WIDTH, null);
            this.SetProperty<double>(ref defaultHeight, Constant.MIN_CROP_HEIGHT, null);

            this.SetProperty<double>(ref cropWidth, Constant.MIN_CROP_WIDTH, null);
            this.SetProperty<double>(ref cropHeight, Constant.MIN_CROP_HEIGHT, null);

            this.SetProperty<double>(ref maxCropWidth, Constant.MIN_CROP_WIDTH, null);
            this.SetProperty<double>(ref maxCropHeight, Constant.MIN_CROP_HEIGHT, null);

            this.SetProperty<double>(ref minCropWidth, Constant.MIN_CROP_WIDTH, null);
            this.SetProperty<double>(ref minCropHeight, Constant.MIN_CROP_HEIGHT, null);
        }

        /// <summary>
        /// Sets the crop and its maximum to the image's Height and Width. Minimums and defaults are
        /// untouched, and no ValueComplate is raised.
        /// </summary>
        public void SetData(FileScanData fileScan)
        {
            this.SetProperty<double>(ref cropHeight, fileScan.Height, null);
            this.SetProperty<double>(ref maxCropHeight, fileScan.Height, null);
            this.SetProperty<double>(ref cropWidth, fileScan.Width, null);
            this.SetProperty<double>(ref maxCropWidth, fileScan.Width, null);
        }
    

    

        /// <summary>
        /// Bypasses clamping, so width and height are stored even when they fall outside the
        /// min/max range.
        /// </summary>
        public void SetCrop(double width,double height)
        {
            this.SetProperty<double>(ref cropHeight, height, null);
            this.SetProperty<double>(ref cropWidth, width, null);

            if (ValueComplate != null)
            {
                ValueComplate(false);
            }
        }
 
        private double defaultHeight;

        public double DefaultHeight
        {
            get { return defaultHeight; }
            set { this.SetProperty<double>(ref defaultHeight, value, null); }
        }
 
        private double defaultWidth;

        public double DefaultWith
        {
            get { return defaultWidth; }
            set { this.SetProperty<double>(ref defaultWidth, value, null); }
        }
  
        private double defaultX;

        public double DefaultX
        {
            get { return defaultX; }
            set { this.SetProperty<double>(ref defaultX, value, null); }
        }
     
        private double defaultY;

        public double DefaultY
        {
            get { return defaultY; }
            set { this.SetProperty<double>(ref defaultY, value, null); }
        }
     
        private double cropingX = 0;

        public double CropingX
        {
            get { return cropingX; }
            set { this.SetProperty<double>(ref cropingX, value, null); }
        }
  
        private double cropingY = 0;

        public double CropingY
        {
            get { return cropingY; }
            set { this.SetProperty<double>(ref cropingY, value, null); }
        }
    
        private double cropHeight;

        public double CropHeight
        {
            get { return cropHeight; }
            set { 
                // The maximum is checked first, so if max is below min the max wins. With min 50
                // and max 800: 1000 stores 800, 30 and 50 store 50, and 300 stores 300. The event
                // fires even when the stored value does not change.
                if(value > maxCropHeight)
                {
                    this.SetProperty<double>(ref cropHeight, maxCropHeight, null);
                }
                else if(value <= minCropHeight)
                {
                    this.SetProperty<double>(ref cropHeight, minCropHeight, null);
                }
                else if (value > minCropHeight)
                {
                    this.SetProperty<double>(ref cropHeight, value, null);
                }

                if (ValueComplate != null)
                {
                    ValueComplate(true);
                }
            }
        }

        private double cropWidth;

        public double CropWidth
        {
            get { return cropWidth; }
            set { 
                // Same clamping order as CropHeight, applied to the width bounds: with min 50 and
                // max 800, 900 stores 800 and 20 stores 50.
                if(value > maxCropWidth)
                {
                    this.SetProperty<double>(ref cropWidth, maxCropWidth, null);
                }
                else if(value <= minCropWidth)
                {
                    this.SetProperty<double>(ref cropWidth, minCropWidth, null);
                }
                else if (value >minCropWidth)
                {
                    this.SetProperty<double>(ref cropWidth, value, null);
                }

                if (ValueComplate != null)
                {
                    ValueComplate(true);
                }
            }
        }

        private double minCropWidth = 0;

        public double MinCropWidth
        {
            get { return minCropWidth; }
            set { this.SetProperty<double>(ref minCropWidth, value, null); }
        }

        private double minCropHeight = 0;

        public double MinCropHeight
        {
            get { return minCropHeight; }
            set { this.SetProperty<double>(ref minCropHeight, value, null); }
        }

        private double maxCropWidth = 0;

        public double MaxCropWidth
        {
            get { return maxCropWidth; }
            set { this.SetProperty<double>(ref maxCropWidth, value, null); }
        }

        private double maxCropHeight = 0;

        public double MaxCropHeight
        {
            get { return maxCropHeight; }
            set { this.SetProperty<double>(ref maxCropHeight, value, null); }
        }
    }
}
