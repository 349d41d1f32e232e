/*
 * Turns a bound System.Drawing.Bitmap value into a WPF BitmapImage by encoding it as PNG in memory
 * and decoding it back. The reverse direction throws NotSupportedException.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Imaging;

namespace Valbetra.Dornezo.Configurator.Utils
{
    public sealed class BitmapToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any non-Bitmap value converts to null.
            System.Drawing.Bitmap bmp = value as System.Drawing.Bitmap;
            if (bmp == null)
            {
                return null;
            }

            using (MemoryStream memory = new MemoryStream())
            {
                bmp.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                // Save leaves the stream at its end, so it is rewound for the decoder.
                memory.Position = 0;
                BitmapImage bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memory;
                // OnLoad decodes everything during EndInit, so the image still works after the
                // using block disposes the stream.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();

                return bitmapimage;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not convert from image source to bitmap.");
        }
    }
}
