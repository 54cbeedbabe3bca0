/*
 * Makes an element visible only when the bound GTYesNo is No and collapses it otherwise; it works
 * one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.Enums.Converter
{
    internal class GTYesNoToVisibilityReverseConverter : IValueConverter
    {
        #region Explicit Interface Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Yes, Inherit, null and values of other types all give Collapsed.
            return (value is GTYesNo yesNo ? yesNo : GTYesNo.Inherit) == GTYesNo.No ? Visibility.Visible : Visibility.Collapsed;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns an empty string rather than a GTYesNo value.
            return string.Empty;
        }

        #endregion
    }
}
