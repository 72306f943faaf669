/*
 * Turns a path string into tooltip text only when the path is too wide to show in full. SetToolTip
 * strips one trailing directory separator and measures the rest in a throwaway TextBlock. It
 * returns the text when the rounded width exceeds 240 and null otherwise. A value that is not a
 * string becomes a single separator character. ConvertBack is not supported.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace EvdaRel.Common.Converter
{
    public sealed class SetToolTipConverter : IValueConverter
    {
        /// <summary>
        /// 有効テキスト最大幅
        /// </summary>
        private static readonly double MAX_TEXT_WIDTH = 240.0;

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                return SetToolTip(value as string);
            }
            else
            {
                return Path.DirectorySeparatorChar.ToString();
            }
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// setting tooltip text
        /// </summary>
        /// <param name="path"></param>
        private string SetToolTip(string path)
        {
            // This check must come first, because Substring at Length - 1 throws on an empty
            // string.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            string setStr = string.Empty;
            // Only one trailing separator is removed: "D:\Scan\" becomes "D:\Scan" and "C:\"
            // becomes "C:".
            string lastPath = path.Substring(path.Length - 1, 1);
            if (lastPath.Contains(Path.DirectorySeparatorChar))
            {
                setStr = path.Substring(0, path.Length - 1);
            }
            else
            {
                setStr = path;
            }

            TextBlock objTextBlck = new TextBlock();
            objTextBlck.Text = setStr;
            // Measuring against infinite space gives the natural single-line width in
            // device-independent units, regardless of any layout.
            objTextBlck.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double textWidth = System.Math.Round(objTextBlck.DesiredSize.Width, 1);

            // Width is rounded to one decimal before the test, so 240.04 becomes 240.0 and gets no
            // tooltip. StringToLeftTrimmedStringConverter uses the same strip, rounding and 240
            // limit, so a tooltip appears exactly when that converter shortens the path.
            if( textWidth > MAX_TEXT_WIDTH){
                return setStr;
            }
            else
            {
                return null;
            }
        }
    }
}
