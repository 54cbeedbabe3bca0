/*
 * Converts between a nullable short on the data side and GTYesNo for the view using plain numeric
 * casts.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.Enums.Converter
{
  [ValueConversion(typeof(short?), typeof(GTYesNo))]
  internal class GTYesNoEnumToShortConverter : IValueConverter
  {
    #region Methods

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Null becomes the GTYesNo member valued 2. Any other input must be a boxed short, or the
      // unboxing cast throws InvalidCastException.
      var intValue = (GTYesNo)(value == null ? 2 : ((short?)value).Value);

      return intValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Input that is not a GTYesNo returns a null short.
      return value is GTYesNo yesNo ? (short)yesNo : (short?)null;
    }

    #endregion
  }
}
