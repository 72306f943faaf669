/*
 * Positions a popup over a slider's thumb through a multibinding whose first value is the Slider
 * and whose second is the Popup. The offset is the value's share of the slider width, minus half
 * the label's measured width and a term that grows with the value. On any exception it logs the
 * error and returns the offset kept in the field from the last successful call.
 */
using TELRORIX.Common;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;


namespace RENTAVEX.Common
{
    public class ToolTipSliderConverter: IMultiValueConverter
    {
        Slider ctr_Slider;
        Popup ctr_Popup;
        double ThumbHorizontalOffset;
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                ctr_Slider = values[0] as Slider;
                ctr_Popup = values[1] as Popup;

                // 按下的高度
                double positionWidth = (ctr_Slider.Height/2)/ctr_Slider.Maximum * ctr_Slider.Value;
                double width = 18.47;
                Label label = ctr_Popup.Child as Label;
                if (label != null)
                {
                    label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    width = label.DesiredSize.Width;
                }

                // A zero maximum or value centres the popup using 9.235, half of the 18.47
                // fallback label width.
                if (ctr_Slider.Maximum == 0 || ctr_Slider.Value == 0)
                {
                    ThumbHorizontalOffset = ctr_Slider.Width / 2 - 9.235;
                }
                else
                {
                    // Example: width 200, range 0–100, value 50, height 20, label width 20 gives
                    // 100 − (5 + 10) = 85.
                    ThumbHorizontalOffset = ctr_Slider.Width / (ctr_Slider.Maximum - ctr_Slider.Minimum) * (ctr_Slider.Value - ctr_Slider.Minimum) - (positionWidth + width / 2);
                }
                return ThumbHorizontalOffset;
            }
            catch (Exception e)
            {
                LogCtrl.WritelogError(e);
                return ThumbHorizontalOffset;
            }
            
            
        }

        /// <summary>
        /// Only the second slot receives the last computed offset; the first stays null.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] obj = new object[2];
            obj[1] = ThumbHorizontalOffset;
            return obj;
        }
    }
}
