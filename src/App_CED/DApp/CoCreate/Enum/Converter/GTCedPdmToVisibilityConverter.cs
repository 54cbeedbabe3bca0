/*
 * Decides whether an element is visible from a GTCedPdm value and a string parameter that names
 * which single value the element belongs to; Both and No show every such element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Shared.Extensions;

namespace App_CED.DApp.CoCreate.Enum.Converter
{
    /// <summary>
    ///
    /// </summary>
    /// <seealso cref="IValueConverter" />
    public class GTCedPdmToVisibilityConverter : IValueConverter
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

            // A null or non-GTCedPdm value is treated as the enum value zero and passes through
            // the same checks.
            var cedPdm = (GTCedPdm)(value is GTCedPdm pdm ? pdm : 0);

            // These two values show the element whatever the parameter is.
            if (cedPdm == GTCedPdm.Both || cedPdm == GTCedPdm.No)
            {
                return Visibility.Visible;
            }

            // Without a non-empty string parameter, MM and WGM values hide the element.
            if (parameter is not string par)
                return Visibility.Collapsed;

            if (par.IsEmpty()) return Visibility.Collapsed;


            // Only an exact match shows the element: WGM with parameter "MM" collapses, while MM
            // with "MM" is visible, and any other text collapses.
            Visibility returnValue = par switch
            {
                "MM" => cedPdm == GTCedPdm.MM ? Visibility.Visible : Visibility.Collapsed,
                "WGM" => cedPdm == GTCedPdm.WGM ? Visibility.Visible : Visibility.Collapsed,
                _ => Visibility.Collapsed,
            };

            return returnValue;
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
            // No GTCedPdm is produced from a Visibility; an empty string is returned instead.
            return string.Empty;
        }
    }
}
