using System;
using System.Globalization;
using System.Windows.Data;

using Shared.Enums.ELROTRA;

namespace App_CED.DApp.CoCreate.Enum.Converter
{
    /// <summary>
    /// The Yes/No Enumeration to Boolean Converter.
    /// </summary>
    public class GTYesNoEnumToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a value of another type counts as Inherit, which shows as false, the same as
            // No.
            var seValue = value as GTYesNo? ?? GTYesNo.Inherit;
            return seValue == GTYesNo.Yes;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // true gives Yes and false gives No; anything else gives Inherit, so Convert followed
            // by ConvertBack cannot bring Inherit back.
            return value is bool boolValue ? boolValue ? GTYesNo.Yes : GTYesNo.No : GTYesNo.Inherit;
        }
    }
}
