using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace medicine.Dialog
{
    /// <summary>
    /// The customer-facing window that shows the transfer QR while a payment waits.
    /// </summary>
    public partial class WindowShowQrBank : Window
    {
        public WindowShowQrBank()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the encoded image (PNG, JPEG…) given as bytes.
        /// </summary>
        public void setIMG(byte[] img)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = new MemoryStream(img);
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            imgQr.Source = image;
        }

        /// <summary>
        /// True while a QR is shown.
        /// </summary>
        public bool waitPay()
        {
            return imgQr.Source != null;
        }

        public void clearQR()
        {
            imgQr.Source = null;
        }
    }
}
