// Stand-in for SVGImage (not served here): turns an SVG file into an image for WPF, handing the
// drawing on to the Svg package.
using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Svg;

namespace SVGImage.SVG
{
    public class SvgIconConverterExtension
    {
        private readonly Uri _uri;

        public SvgIconConverterExtension(Uri uri)
        {
            _uri = uri;
        }

        /// <summary>
        /// The SVG of the URI (a file or a resource of the application) as a frozen bitmap.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SvgDocument document;
            if (_uri.IsFile)
            {
                document = SvgDocument.Open(_uri.LocalPath);
            }
            else
            {
                using (var stream = Application.GetResourceStream(_uri)?.Stream)
                {
                    if (stream == null)
                    {
                        return DependencyProperty.UnsetValue;
                    }

                    document = SvgDocument.Open<SvgDocument>(stream);
                }
            }

            using (var bitmap = document.Draw())
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Png);
                memory.Position = 0;
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = memory;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
