/*
 * Image helpers: draws a QR code as a GDI+ Bitmap, turns a Bitmap into PNG bytes or a WPF
 * BitmapImage, and converts a Bitmap to raw RGB565 pixels at a set size.
 */
using QRCoder;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace medicine.Resources
{
    public static class CusImg
    {
        public static Bitmap GeneratorQR(string text)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.M))
            using (var code = new QRCode(data))
            {
                // Each QR module is drawn 10 pixels wide; the caller owns the returned Bitmap and
                // must dispose it.
                return code.GetGraphic(10);
            }
        }

        public static BitmapImage BitmapToImageSource(Bitmap bitmap)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(CreateBitmap(bitmap));
            // OnLoad decodes at EndInit, so the image no longer needs the stream.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            // Once frozen, the image is read-only and can be used from other threads.
            image.Freeze();
            return image;
        }

        /// <summary>
        /// The bitmap as PNG bytes, the form WindowShowQrBank.setIMG takes (like tb_bank.bankqr).
        /// </summary>
        public static byte[] CreateBitmap(Bitmap bitmap)
        {
            using (var ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The image scaled to width x height as the display's pixels: 16-bit RGB565, high byte
        /// first, row by row.
        /// </summary>
        public static byte[] imageToBytea(Bitmap bitmap, int width, int height)
        {
            using (var scaled = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(scaled))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(bitmap, 0, 0, width, height);
                }
                // Two bytes per pixel: a 240x320 target takes 153600 bytes.
                var bytes = new byte[width * height * 2];
                int i = 0;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color c = scaled.GetPixel(x, y);
                        // Keeps the top 5 bits of red, 6 of green and 5 of blue. Pure red
                        // (255,0,0) gives 0xF800, written as F8 then 00; white gives 0xFFFF.
                        int rgb565 = ((c.R & 0xF8) << 8) | ((c.G & 0xFC) << 3) | (c.B >> 3);
                        bytes[i++] = (byte)(rgb565 >> 8);
                        bytes[i++] = (byte)rgb565;
                    }
                }
                return bytes;
            }
        }
    }
}
