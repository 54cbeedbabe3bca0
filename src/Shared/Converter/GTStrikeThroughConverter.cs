/*
 * One-way converter that gives strikethrough decorations for false and no decoration for true or
 * null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Shared.Converter
{
    public class GTStrikeThroughConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            return System.Convert.ToBoolean(value) ? null : TextDecorations.Strikethrough;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
