/*
 * Shows GTPsfSyncType values by display name and stores them as the member's number in text form.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Api.Enums.ELROTRA;
using Shared.Enums;

namespace GARDENOR.Shared.Enums.Converter
{
    internal class GTSyncPsfKeysEnumConverter : IValueConverter
    {
        #region Explicit Interface Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or another type is shown as Inherit.
            return((value as GTPsfSyncType?) ?? GTPsfSyncType.Inherit).GetDisplayNameAttribute();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The code is the numeric value as a string, so a member valued 3 gives "3"; other
            // input gives an empty string.
            return value is GTPsfSyncType fileLocation ? ((int)fileLocation).ToString() : string.Empty;
        }

        #endregion
    }
}
