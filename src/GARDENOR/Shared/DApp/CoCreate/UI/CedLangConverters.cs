/*
 * Two WPF value converters turn language keys into display values: strings that start with
 * "Ced_Lang_" are translated through GTLangUtil, and the same keys are mapped to flag images taken
 * from embedded bitmap resources. The image converter strips the prefix, lowercases the rest,
 * picks a bitmap and re-encodes it as PNG into a BitmapImage. An unknown name, empty input or any
 * exception yields DependencyProperty.UnsetValue, so the binding falls back to its FallbackValue
 * or default.
 */
using Shared.Extensions;
using Shared.i18n;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    public class GTCedLangConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var arg = value as string ?? string.Empty;
            // Only prefixed keys are translated. Other strings pass through unchanged, and null or
            // non-string input becomes an empty string.
            return arg.StartsWith("Ced_Lang_") ? GTLangUtil.GetTranslation(arg) : arg;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var res = value as string ?? string.Empty;
            return res;
        }
    }

    public class GTCedLangToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var arg = value as string ?? string.Empty;
            // Empty or non-string input returns UnsetValue rather than null, so WPF treats the
            // binding as producing no value.
            return arg.IsEmpty() ? DependencyProperty.UnsetValue : GetFlag(arg);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }

        private static object GetFlag(string lang)
        {
            try
            {
                // Replace removes every occurrence of the prefix, not only a leading one. For
                // example, "Ced_Lang_French" becomes "french" and selects the fr resource.
                Bitmap bmp = lang.Replace("Ced_Lang_", "").ToLower() switch
                {
                    "english" => Properties.Resources.us,
                    "french" => Properties.Resources.fr,
                    "german" => Properties.Resources.de,
                    "italian" => Properties.Resources.it,
                    "system" => Properties.Resources.sys,
                    "spanish" => Properties.Resources.es,
                    "japanese" => Properties.Resources.jp,
                    _ => null
                };

                var img = bmp != null ? ToBitmapImage(bmp) : null;
                // An unmatched language leaves bmp null, and this turns it into UnsetValue instead
                // of returning null.
                return img != null ? img : DependencyProperty.UnsetValue;
            }
            catch { return DependencyProperty.UnsetValue; }
        }

        private static BitmapImage ToBitmapImage(Image bitmap)
        {
            if (bitmap == null) return null;

            using var ms = new MemoryStream();
            var img = new BitmapImage();
            bitmap.Save(ms, ImageFormat.Png);
            // Save leaves the stream position at its end, so it is rewound before BitmapImage
            // reads from it.
            ms.Position = 0;

            img.BeginInit();
            img.StreamSource = ms;
            // OnLoad makes EndInit decode the whole stream at once, which is needed because the
            // using declaration disposes the MemoryStream when the method returns.
            img.CacheOption = BitmapCacheOption.OnLoad;
            img.EndInit();

            return img;
        }
    }
}
