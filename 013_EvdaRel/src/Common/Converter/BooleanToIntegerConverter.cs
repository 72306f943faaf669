/*
 * Maps a boolean binding value to 1 or 0, and maps back by treating only a boxed Int32 equal to 1
 * as true.
 */
using System;
using System.Windows.Data;

namespace EvdaRel.Common.Converter
{
    public sealed class BooleanToIntegerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a Boolean, including null, becomes 0.
            if (value is Boolean && (Boolean)value == true)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is Int32 && (Int32)value == 1;
        }
    }
}
