/*
 * Binds GTDisplayProjects: Convert shows the enum's display name with Inherit as empty text, and
 * ConvertBack turns the enum into its stored code string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Shared.Enums;

namespace GARDENOR.Shared.Enums.Converter
{
    using Api.Enums.ELROTRA;

    internal class GTDisplayProjectsConverter : IValueConverter
    {
        #region Explicit Interface Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or another type counts as Inherit.
            var flag = (value as GTDisplayProjects?) ?? GTDisplayProjects.Inherit;
            return flag is GTDisplayProjects.Inherit ? "" : flag.GetDisplayNameAttribute();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Codes are No "0", Yes "1" and Deactivated "2". Inherit and unlisted members give an
            // empty string.
            return value is GTDisplayProjects fileLocation
              ? fileLocation switch
              {
                GTDisplayProjects.Inherit => "",
                GTDisplayProjects.Deactivated => "2",
                GTDisplayProjects.No => "0",
                GTDisplayProjects.Yes => "1",
                _ => ""
              }
                : GTDisplayProjects.Inherit;
        }

        #endregion
    }
}
