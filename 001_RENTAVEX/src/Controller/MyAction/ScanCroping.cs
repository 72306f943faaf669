using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace RENTAVEX.Controller.MyAction
{
    /// <summary>
    /// Crop box drawn over the scanned image. ClippingRectangle is in the element's units; the
    /// area outside it is painted with Fill. Four corner thumbs resize the box, the centre thumb
    /// moves it; the box never leaves the element nor shrinks below the minimum size, which is
    /// given in image pixels and turned into element units through xRatio and yRatio.
    /// </summary>
    public class ScanCroping : Adorner
    {
        /// <summary>Element units per image pixel, set by ScanUtils before a box is built.</summary>
        public static double xRatio = 1.0;
        public static double yRatio = 1.0;

        public event RoutedEventHandler CropChanged;
        public event RoutedEventHandler BuildCornerCenterChanged;

        private readonly VisualCollection m_Visuals;
        private readonly Thumb m_TopLeft, m_TopRight, m_BottomLeft, m_BottomRight, m_Center;
        private readonly Path m_Outside = new Path();
        private readonly Rectangle m_Border = new Rectangle();
        private readonly double m_MinWidth;
        private readonly double m_MinHeight;
        private Rect m_Rect;

        public ScanCroping(UIElement adornedElement, Rect clippingRectangle, double minCropWidth, double minCropHeight)
            : base(adornedElement)
        {
            m_Rect = clippingRectangle;
            m_MinWidth = minCropWidth * xRatio;
            m_MinHeight = minCropHeight * yRatio;
            m_Visuals = new VisualCollection(this);
            m_Outside.Fill = Brushes.Transparent;
            m_Outside.IsHitTestVisible = false;
            m_Border.Stroke = Brushes.White;
            m_Border.StrokeDashArray = new DoubleCollection(new double[] { 4, 2 });
            m_Border.IsHitTestVisible = false;
            m_Visuals.Add(m_Outside);
            m_Visuals.Add(m_Border);
            m_Center = BuildThumb(Cursors.SizeAll, 0, 0, 1, 1, true);
            m_TopLeft = BuildThumb(Cursors.SizeNWSE, 1, 1, -1, -1, false);
            m_TopRight = BuildThumb(Cursors.SizeNESW, 0, 1, 1, -1, false);
            m_BottomLeft = BuildThumb(Cursors.SizeNESW, 1, 0, -1, 1, false);
            m_BottomRight = BuildThumb(Cursors.SizeNWSE, 0, 0, 1, 1, false);
            // Raised once the box is on screen, so ScanUtils can lock its thumbs while a save waits.
            Loaded += (s, e) =>
            {
                if (BuildCornerCenterChanged != null)
                {
                    BuildCornerCenterChanged(this, new RoutedEventArgs());
                }
            };
        }

        public Rect ClippingRectangle
        {
            get { return m_Rect; }
        }

        public Brush Fill
        {
            get { return m_Outside.Fill; }
            set { m_Outside.Fill = value; }
        }

        /// <summary>Shows or hides the whole box with its thumbs.</summary>
        public void IsEnable(Visibility visibility)
        {
            Visibility = visibility;
        }

        /// <summary>Shows or hides only the thumbs, so a locked box stays drawn but cannot change.</summary>
        public void LockThumb(Visibility visibility)
        {
            foreach (Thumb thumb in new[] { m_Center, m_TopLeft, m_TopRight, m_BottomLeft, m_BottomRight })
            {
                thumb.Visibility = visibility;
            }
        }

        /// <summary>Drops the dashed frame and the thumbs, leaving the box as a plain area (resize preview).</summary>
        public void RemoveBorder()
        {
            m_Border.Visibility = Visibility.Collapsed;
            LockThumb(Visibility.Collapsed);
        }

        /// <summary>The part of the adorned element inside the box, as a bitmap.</summary>
        public BitmapSource BpsCrop()
        {
            FrameworkElement element = (FrameworkElement)AdornedElement;
            int width = (int)Math.Ceiling(element.ActualWidth);
            int height = (int)Math.Ceiling(element.ActualHeight);
            if (width <= 0 || height <= 0)
            {
                return null;
            }
            Visibility visibility = Visibility;
            Visibility = Visibility.Hidden;
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            Visibility = visibility;
            Int32Rect rect = new Int32Rect((int)m_Rect.X, (int)m_Rect.Y,
                Math.Max(1, Math.Min((int)m_Rect.Width, width - (int)m_Rect.X)),
                Math.Max(1, Math.Min((int)m_Rect.Height, height - (int)m_Rect.Y)));
            return new CroppedBitmap(bitmap, rect);
        }

        /// <summary>
        /// dx/dy say how a drag moves the box origin, dw/dh how it changes the size; the centre
        /// thumb moves the box without resizing it.
        /// </summary>
        private Thumb BuildThumb(Cursor cursor, int dx, int dy, int dw, int dh, bool isCenter)
        {
            Thumb thumb = new Thumb { Cursor = cursor, Width = 10, Height = 10, Opacity = isCenter ? 0 : 1 };
            thumb.DragDelta += (s, e) =>
            {
                Size size = AdornedElement.RenderSize;
                Rect rect = m_Rect;
                if (isCenter)
                {
                    rect.X = Math.Max(0, Math.Min(size.Width - rect.Width, rect.X + e.HorizontalChange));
                    rect.Y = Math.Max(0, Math.Min(size.Height - rect.Height, rect.Y + e.VerticalChange));
                }
                else
                {
                    double right = rect.Right, bottom = rect.Bottom;
                    double width = Math.Max(m_MinWidth, rect.Width + (dw * e.HorizontalChange));
                    double height = Math.Max(m_MinHeight, rect.Height + (dh * e.VerticalChange));
                    double x = dx == 1 ? Math.Max(0, right - width) : rect.X;
                    double y = dy == 1 ? Math.Max(0, bottom - height) : rect.Y;
                    rect = new Rect(x, y, Math.Min(width, (dx == 1 ? right : size.Width) - x), Math.Min(height, (dy == 1 ? bottom : size.Height) - y));
                }
                m_Rect = rect;
                InvalidateArrange();
                if (CropChanged != null)
                {
                    CropChanged(this, new RoutedEventArgs());
                }
            };
            m_Visuals.Add(thumb);
            return thumb;
        }

        protected override int VisualChildrenCount
        {
            get { return m_Visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_Visuals[index];
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Size size = AdornedElement.RenderSize;
            m_Outside.Data = new CombinedGeometry(GeometryCombineMode.Exclude, new RectangleGeometry(new Rect(size)), new RectangleGeometry(m_Rect));
            m_Outside.Arrange(new Rect(size));
            m_Border.Arrange(m_Rect);
            m_Center.Width = m_Rect.Width;
            m_Center.Height = m_Rect.Height;
            m_Center.Arrange(m_Rect);
            ArrangeCorner(m_TopLeft, m_Rect.TopLeft);
            ArrangeCorner(m_TopRight, m_Rect.TopRight);
            ArrangeCorner(m_BottomLeft, m_Rect.BottomLeft);
            ArrangeCorner(m_BottomRight, m_Rect.BottomRight);
            return finalSize;
        }

        private static void ArrangeCorner(Thumb thumb, Point point)
        {
            thumb.Arrange(new Rect(point.X - (thumb.Width / 2), point.Y - (thumb.Height / 2), thumb.Width, thumb.Height));
        }
    }
}
