/*
 * Maps a bound GTTbxSearchMode to visibility: Yes and Inherit show the element, and every other
 * member collapses it.
 */
namespace GARDENOR.Shared.Enums.Converter;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using Api.Enums.ELROTRA;

internal class GTUseWindchillVisibilityConverter : IValueConverter {
	object IValueConverter.Convert (object value, Type targetType, object parameter, CultureInfo culture) {
		// Null or a value of another type falls back to the enum's zero value, so the result
		// depends on which member that is.
		var mode = value is GTTbxSearchMode searchMode ? searchMode : default (GTTbxSearchMode);
		var visibility = mode switch {
			GTTbxSearchMode.Yes => Visibility.Visible,
			GTTbxSearchMode.Inherit => Visibility.Visible,
			_ => Visibility.Collapsed,
		};
		return visibility;
	}

	object IValueConverter.ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) => string.Empty;
}
