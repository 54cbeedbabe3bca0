/*
 * Shows the stored provider name "Windows User" as the translated no-auth-provider text, and turns
 * that text back into "Windows User"; all other values pass through unchanged in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Shared.i18n;

namespace GARDENOR.Shared.Enums.Converter
{
  public class GTAuthProviderConverter : IValueConverter
  {
    #region Methods
    
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Null stays null, since null?.ToString() never equals the provider name.
      return value?.ToString() != "Windows User" ? value : GTLangUtil.GetTranslation("Client_Settings_NoAuthProvider");
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value?.ToString() == GTLangUtil.GetTranslation("Client_Settings_NoAuthProvider") ? "Windows User" : value;
    }

    #endregion
  }
}
