/*
 * Lets WPF bindings show a GTCedPdm value as its display name and turn a GTCedPdm back into a
 * numeric code string.
 */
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
    public class GTCedPdmConverter : IValueConverter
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
            // A null or non-GTCedPdm value becomes default(GTCedPdm), the value zero, so the
            // display name for zero is shown instead of nothing.
            return (value as GTCedPdm?).GetValueOrDefault().GetDisplayNameAttribute();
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
            string returnValue;
            // Null or any other type yields an empty string instead of an exception.
            if (!(value is GTCedPdm))
                return string.Empty;

            switch ((GTCedPdm)value)
            {
                // Codes are fixed per member: Both gives "-1", and No, MM and WGM give "1", "2"
                // and "3"; for example MM gives "2".
                case GTCedPdm.Both:
                    returnValue = "-1";
                    break;
                case GTCedPdm.No:
                    returnValue = "1";
                    break;
                case GTCedPdm.MM:
                    returnValue = "2";
                    break;
                case GTCedPdm.WGM:
                    returnValue = "3";
                    break;
                // A GTCedPdm value outside these four also returns an empty string.
                default:
                    returnValue = string.Empty;
                    break;
            }

            return returnValue;
        }
    }
}
