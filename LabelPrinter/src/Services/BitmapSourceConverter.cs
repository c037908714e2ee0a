/*
 * Converts WPF images to PNG-encoded bytes and back. The decoder uses BitmapCacheOption.OnLoad,
 * which reads the whole image at creation, so the returned image no longer needs the stream, which
 * is disposed straight away.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace LabelPrinter.Services
{
    public static class BitmapSourceConverter
    {
        public static byte[] BitmapSource2ByteArray(BitmapSource bitmap)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        public static BitmapSource ByteArray2BitmapSource(byte[] buffer)
        {
            using (var stream = new MemoryStream(buffer))
            {
                return BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
        }
    }
}
