/*
 * Maps an activation flag to a translated label: null or true gives ConfigActive_Automatic, and
 * false gives ConfigActive_Manual. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Shared.i18n;

namespace Shared.Converter
{
    public class GTActiveStateToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return GTLangUtil.GetTranslation("ConfigActive_Automatic");

            // Convert.ToBoolean accepts booleans, numbers (non-zero is true) and "True"/"False"
            // strings; other values throw.
            return System.Convert.ToBoolean(value) ? GTLangUtil.GetTranslation("ConfigActive_Automatic") : GTLangUtil.GetTranslation("ConfigActive_Manual");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
