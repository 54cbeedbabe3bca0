/*
 * Binds GTYesNo to text: Convert shows its display name for viewing, and ConvertBack produces the
 * code string for storing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Shared.Enums;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.Enums.Converter
{
  [ValueConversion(typeof(GTYesNo), typeof(string))]
  internal class GTYesNoEnumConverter : IValueConverter
  {
    #region Methods

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Null or another type is shown as Inherit.
      return ((value as GTYesNo?) ?? GTYesNo.Inherit).GetDisplayNameAttribute();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Yes gives "1" and No gives "0". Inherit, other members and input that is not the enum give
      // an empty string.
      return value is GTYesNo yesNo
        ? yesNo switch
        {
          GTYesNo.Yes => "1",
          GTYesNo.No => "0",
          _ => string.Empty
        }
        : string.Empty;
    }

    #endregion
  }
}
