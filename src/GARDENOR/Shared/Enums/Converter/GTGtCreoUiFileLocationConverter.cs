/*
 * Shows GTUiFileLocation values by display name and maps them back to integer codes.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Shared.Enums;

namespace GARDENOR.Shared.Enums.Converter
{
    using Api.Enums.ELROTRA;

    internal class GTGtCreoUiFileLocationConverter : IValueConverter
    {
        #region Explicit Interface Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or another type becomes the enum's zero value through GetValueOrDefault.
            return (value as GTUiFileLocation?).GetValueOrDefault().GetDisplayNameAttribute();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // AppData, unlisted members and input that is not the enum all give 0; Start gives 1.
            return value is GTUiFileLocation fileLocation
              ? fileLocation switch
              {
                GTUiFileLocation.AppData => 0,
                GTUiFileLocation.Start => 1,
                _ => 0,
              }
                : 0;
        }

        #endregion
    }
}
