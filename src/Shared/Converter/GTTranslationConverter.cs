using System;
using System.Globalization;
using System.Windows.Data;
using Shared.i18n;

namespace Shared.Converter
{
    /// <summary>
    /// Shows a translation key as its text in the current language; a key without a translation
    /// is shown as it is.
    /// </summary>
    public class GTTranslationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GTLangUtil.GetTranslation(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
