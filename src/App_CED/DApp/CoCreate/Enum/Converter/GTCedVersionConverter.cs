using System;
using System.Globalization;
using System.Windows.Data;

using Shared.Enums;

namespace App_CED.DApp.CoCreate.Enum.Converter
{
    /// <summary>
    ///
    /// </summary>
    /// <seealso cref="IValueConverter" />
    internal class GTCedVersionConverter : IValueConverter
    {
        /// <summary>
        ///
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a value of another type shows as DM204.
            var version = value as GTCedVersion? ?? GTCedVersion.DM204;
            return version.GetDisplayNameAttribute();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; the return value is not a GTCedVersion.
            return string.Empty;
        }
    }
}
