/*
 * Shows GTConfigFileLocation values by display name and maps them back to integer codes.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Shared.Enums;

namespace GARDENOR.Shared.Enums.Converter
{
    using Api.Enums.ELROTRA;

    internal class GTGtCreoConfigLocationConverter : IValueConverter
    {
        #region Explicit Interface Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or another type becomes the enum's zero value through GetValueOrDefault.
            return (value as GTConfigFileLocation?).GetValueOrDefault().GetDisplayNameAttribute();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Codes are Txt 1, Usr 2 and Start 3. Any other member, and any input that is not the
            // enum, gives 0.
            return value is GTConfigFileLocation fileLocation
              ? fileLocation switch
              {
                GTConfigFileLocation.Txt => 1,
                GTConfigFileLocation.Usr => 2,
                GTConfigFileLocation.Start => 3,
                _ => 0,
              }
                : 0;
        }

        #endregion
    }
}
