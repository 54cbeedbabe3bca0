/*
 * Turns a GTCreoLangId binding value into a WPF BitmapImage of the matching flag resource. Convert
 * sends None to DependencyProperty.UnsetValue. GetFlag picks the resource bitmap, and
 * ToBitmapImage re-encodes it as PNG into a memory stream that WPF decodes. ConvertBack returns an
 * empty string.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace GARDENOR.Shared.Enums.Converter
{
    using Api.Enums.ELROTRA;

    internal class GTCreoLangToImageConverter : IValueConverter
    {
        #region Explicit Interface Methods

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a value of another type becomes None, so it also yields UnsetValue, which
            // lets the binding use its fallback value.
            var flag = (value as GTCreoLangId?) ?? GTCreoLangId.None;
            return flag is GTCreoLangId.None ? DependencyProperty.UnsetValue : GetFlag(flag);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }

        private static object GetFlag(GTCreoLangId v)
        {
            try
            {
                // Ids without a listed resource give null and end as UnsetValue.
                Bitmap image = v switch
                {
                    GTCreoLangId.English => Properties.Resources.us,
                    GTCreoLangId.Chinesise => Properties.Resources.tw,
                    GTCreoLangId.ChinesiseSimple => Properties.Resources.ch,
                    GTCreoLangId.Corean => Properties.Resources.ko,
                    GTCreoLangId.France => Properties.Resources.fr,
                    GTCreoLangId.German => Properties.Resources.de,
                    GTCreoLangId.Italian => Properties.Resources.it,
                    GTCreoLangId.System => Properties.Resources.sys,
                    GTCreoLangId.Spanish => Properties.Resources.es,
                    GTCreoLangId.Japanise => Properties.Resources.jp,
                    GTCreoLangId.Russian => Properties.Resources.ru,
                    GTCreoLangId.Portuguese => Properties.Resources.br,
                    _ => null,
                };

                BitmapImage result = null;
                if (image != null)
                  result = ToBitmapImage(image);

                return result ?? DependencyProperty.UnsetValue;
            }
            catch { }

            // Any exception during lookup or conversion is swallowed and reported as UnsetValue,
            // so the binding shows no image rather than failing.
            return DependencyProperty.UnsetValue;
        }

        private static BitmapImage ToBitmapImage(System.Drawing.Image bitmap)
        {
            if (bitmap == null)
                return null;
            using (var memory = new MemoryStream())
            {
                var bitmapImage = new BitmapImage();
                // PNG keeps the bitmap's transparency through the re-encoding.
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                // Rewind after writing, or the decoder would start reading at the end of the
                // stream.
                memory.Position = 0;
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad makes EndInit read the whole stream, so the image stays usable after the
                // using block disposes the stream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }

        #endregion
    }
}
