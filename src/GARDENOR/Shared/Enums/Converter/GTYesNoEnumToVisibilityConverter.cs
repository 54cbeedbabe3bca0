/*
 * Shows an element only when the bound value is GTYesNo.Yes; null, No or a value of another type
 * collapses it.
 */
namespace GARDENOR.Shared.Enums.Converter;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using global::Shared.Enums.ELROTRA;

internal class GTYesNoEnumToVisibilityConverter : IValueConverter {
	object IValueConverter.Convert (object value, Type targetType, object parameter, CultureInfo culture) =>
		(GTYesNo)(value is GTYesNo enumValue ? enumValue : GTYesNo.No) == GTYesNo.Yes ? Visibility.Visible :
			Visibility.Collapsed;

	/// <summary>
	/// The passed visibility is ignored, so a two-way binding gets an empty string rather than a
	/// GTYesNo back.
	/// </summary>
	object IValueConverter.ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) => string.Empty;
}
