/*
 * Shows a GTTbxSearchMode value as its display-name text through GTEnumHelperUtil. Null or a value
 * of another type is shown as the enum's default member.
 */
namespace GARDENOR.Shared.Enums.Converter;

using System;
using System.Globalization;
using System.Windows.Data;

using Api.Enums.ELROTRA;

using global::Shared.Enums;

internal class GTUseWindchillConverter : IValueConverter {
	object IValueConverter.Convert (object value, Type targetType, object parameter, CultureInfo culture) =>
		GTEnumHelperUtil.GetDisplayNameAttribute (value is GTTbxSearchMode mode ? mode : default (GTTbxSearchMode));

	object IValueConverter.ConvertBack (object value, Type targetType, object parameter, CultureInfo culture) => string.Empty;
}
