/*
 * Loads an image from a string path relative to GTAbstractGlobals.BaseUri. SVG paths go through
 * SvgIconConverterExtension, and others become a frozen BitmapImage. Values that are not strings
 * pass through unchanged. Null, an empty string or any exception give UnsetValue, so the binding
 * falls back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Shared.Extensions;
using SVGImage.SVG;

namespace Shared.Converter
{
    public class GTUriToCachedImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null) return DependencyProperty.UnsetValue;
                if (!(value is string uriSource)) return value;
                if (uriSource.IsEmpty()) return DependencyProperty.UnsetValue;
                // The suffix check is case-sensitive, so ".SVG" takes the bitmap path.
                if (uriSource.EndsWith(".svg"))
                    return new SvgIconConverterExtension(new Uri(GTAbstractGlobals.BaseUri, uriSource)).Convert(uriSource, targetType, parameter, culture);
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.UriSource = new Uri(GTAbstractGlobals.BaseUri, uriSource);
                // OnLoad decodes the whole image at EndInit, so the source is not kept open
                // afterwards.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                // Freezing makes the bitmap read-only and usable from other threads.
                bitmapImage.Freeze();
                return bitmapImage;
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
