using System;
using System.Globalization;
using System.Windows.Data;
using Shared.DB.Enums;
using Shared.i18n;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Turns an access group type into the heading text of a group in a list grouped by it
    /// (the units and groups a library can be copied to). The text is the translation of the
    /// type's name; without a translation the name itself is shown.
    /// </summary>
    public class GTAccessTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is GTAccessGroupType type ? GTLangUtil.GetTranslation(type.ToString()) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
