// Stand-in for C1.WPF.C1Chart.Extended's Export and ImageFormat: saves the chart control as an image,
// rendered with WPF's own bitmap encoders.
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace C1.WPF.C1Chart.Extended
{
    public enum ImageFormat
    {
        Bmp,
        Jpeg,
        Png
    }

    public static class Export
    {
        public static void SaveImage(this C1Chart chart, Stream stream, ImageFormat format)
        {
            var bitmap = new RenderTargetBitmap((int)chart.ActualWidth, (int)chart.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(chart);

            BitmapEncoder encoder;
            if (format == ImageFormat.Bmp)
                encoder = new BmpBitmapEncoder();
            else if (format == ImageFormat.Jpeg)
                encoder = new JpegBitmapEncoder();
            else
                encoder = new PngBitmapEncoder();

            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }
}
