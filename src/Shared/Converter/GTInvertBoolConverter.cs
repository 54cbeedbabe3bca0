/*
 * Negates a boolean in both directions; null counts as false and gives true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Shared.Converter
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class GTInvertBoolConverter : IValueConverter
    {
        #region IValueConverter Interface
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-null value that is not a bool throws InvalidCastException on unboxing.
            bool b = (bool)(value ?? false);
            return !b;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool b = (bool)(value ?? false);
            return !b;
        }
        #endregion
    }
}
