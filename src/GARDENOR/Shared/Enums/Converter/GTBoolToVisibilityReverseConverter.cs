using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GARDENOR.Shared.Enums.Converter
{
    /// <summary>
    /// Visible only for false: shows the one of two overlaid views whose switch is off. Null and
    /// non-bool values count as false.
    /// </summary>
    internal class GTBoolToVisibilityReverseConverter : IValueConverter
    {
        #region Explicit Interface Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? Visibility.Collapsed : Visibility.Visible;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only.
            return Binding.DoNothing;
        }

        #endregion
    }
}
