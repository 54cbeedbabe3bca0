/*
 * Shows GTElrotraWcContextType values by display name and maps them back to stored code strings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Shared.Enums;

namespace GARDENOR.Shared.Enums.Converter
{
    using Api.Enums.ELROTRA;

    internal class GTElrotraWcContextTypeConverter : IValueConverter
    {
        #region Explicit Interface Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or another type is shown as Projekt, not as Inherit.
            return ((value as GTElrotraWcContextType?) ?? GTElrotraWcContextType.Projekt).GetDisplayNameAttribute();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Codes are Inherit "0", Projekt "2", Produkt "3" and Bibliothek "4". Unlisted members
            // also give "0", the same code as Inherit.
            return value is GTElrotraWcContextType fileLocation
              ? fileLocation switch
              {
                GTElrotraWcContextType.Inherit => "0",
                GTElrotraWcContextType.Produkt => "3",
                GTElrotraWcContextType.Projekt => "2",
                GTElrotraWcContextType.Bibliothek => "4",
                _ => "0"
              }
                : GTElrotraWcContextType.Inherit;
        }

        #endregion
    }
}
