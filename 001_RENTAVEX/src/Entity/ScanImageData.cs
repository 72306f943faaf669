/*
 * Holds one scanned image for display: its file path, rotation angle, horizontal and vertical
 * scale, the loaded ImageSource and two visibility flags. Property setters go through SetProperty,
 * while the constructor and SetImageData write the backing fields directly.
 */
using TELRORIX.Entity;
using System.Windows;
using System.Windows.Media;

namespace RENTAVEX.Entity
{
    public class ScanImageData : PropertyChangeBase
    {

        private ImageSource _img;
        private Visibility _visibleImg;
        private string _Path;
        private double _Angle;
        private double _ScaleX;
        private double _ScaleY;
        private Visibility _visibleDeleteImage = Visibility.Collapsed;
        /// <summary>
        /// Both visibilities start Collapsed, and Img stays null until it is assigned through the
        /// property.
        /// </summary>
        public ScanImageData(string path, double angle, double scaleX, double scaleY)
        {
            _Path = path;
            _Angle = angle;
            _ScaleX = scaleX;
            _ScaleY = scaleY;
            _visibleImg = Visibility.Collapsed;
            
            _visibleDeleteImage = Visibility.Collapsed;
        }
        public void SetImageData(ScanImageData imageData)
        {
            // Fields are written directly rather than through the setters, so SetProperty runs for
            // none of them; Img is not copied and keeps its own value, and a null imageData throws
            // NullReferenceException.
            _Path = imageData.Path;
            _Angle = imageData.Angle;
            _ScaleX = imageData.ScaleX;
            _ScaleY = imageData.ScaleY;
            _visibleImg = imageData.VisibleImg;
            _visibleDeleteImage = imageData.VisibleDeleteImage;
        }

        public void ResetRotate()
        {
            // Goes through the properties so SetProperty runs for each; angle 0 with both scales
            // at 1 leaves the image unrotated and at its original size.
            this.Angle = 0;
            this.ScaleX = 1;
            this.ScaleY = 1;
        }

        public Visibility VisibleDeleteImage
        {
            get
            {
                return _visibleDeleteImage;
            }
            set
            {
                SetProperty(ref _visibleDeleteImage, value);
            }
        }

        public ImageSource Img
        {
            get { return _img; }
            set { SetProperty(ref _img, value); }
        }
        public Visibility VisibleImg
        {
            get { return _visibleImg; }
            set { SetProperty(ref _visibleImg, value); }
        }

        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                SetProperty(ref _Path, value);
            }
        }

        public double Angle
        {
            get
            {
                return _Angle;
            }
            set
            {
                SetProperty(ref _Angle, value);
            }
        }

        public double ScaleX
        {
            get
            {
                return _ScaleX;
            }
            set
            {
                SetProperty(ref _ScaleX, value);
            }
        }
        public double ScaleY
        {
            get { return _ScaleY; }
            set { SetProperty(ref _ScaleY, value); }
        }
    }
}
