/*
 * Multi-binding converter that computes a horizontal offset for a popup label so it follows a
 * slider thumb. values[0] must be the Slider and values[1] the Popup. The result is cached in a
 * field that ConvertBack and the error path reuse.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace EvdaRel.Styles.Utils
{
    public class ToolTipSliderConverter : IMultiValueConverter
    {
        private Slider ctr_Slider;
        private Popup ctr_Popup;
        private double ThumbHorizontalOffset;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                ctr_Slider = values[0] as Slider;
                ctr_Popup = values[1] as Popup;

                double PopUpLabelWidthValue = ctr_Slider.Height / 2 / ctr_Slider.Maximum * ctr_Slider.Value;
                // Fallback label width, used when the popup child is not a Label.
                double PopUpLabelHorizontalOffset = 18.47;

                Label _label = ctr_Popup.Child as Label;
                if (_label != null)
                {
                    _label.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    PopUpLabelHorizontalOffset = _label.DesiredSize.Width;
                }
                // The thumb position minus a height-based term and half the label width. For
                // example, Width 200, range 0–100, Value 50, Height 20 and a label 40 wide give
                // 100 − (5 + 20) = 75.
                ThumbHorizontalOffset = ctr_Slider.Width / (ctr_Slider.Maximum - ctr_Slider.Minimum) * (ctr_Slider.Value - ctr_Slider.Minimum)
                           - (PopUpLabelWidthValue + PopUpLabelHorizontalOffset / 2);

                return ThumbHorizontalOffset;
            }
            catch
            {
                // On any failure, such as too few values or a wrong type, returns the offset from
                // the previous successful call, or 0 before any.
                return ThumbHorizontalOffset;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the second slot is filled, with the last computed offset; the first stays null.
            object[] objs = new object[2];
            objs[1] = ThumbHorizontalOffset;

            return objs;
        }
    }
}
