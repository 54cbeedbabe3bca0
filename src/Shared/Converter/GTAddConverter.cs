/*
 * One-way converter that adds the numeric binding parameter to the numeric value, with fixed
 * results for missing, zero or unparsable input.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Converter
{
    public class GTAddConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return 0;

            // A missing parameter counts as zero.
            if (parameter == null) parameter = 0.0;

            // Both parts are parsed from ToString with the thread's culture, not the culture
            // argument. Value 120 with parameter "10" gives 130.0; value 0 always gives 50.0;
            // unparsable input gives the int 0.
            if (double.TryParse(value.ToString(), out var num1) && double.TryParse(parameter.ToString(), out var num2))
                return num1 == 0.0 ? 50.0 : num1 + num2;

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
