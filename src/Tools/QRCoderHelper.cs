/*
 * Turns text into a QR code image: QRCoder encodes it at error-correction level Q, renders a PNG
 * at 10 pixels per module, and ImageUtils loads those bytes as a BitmapImage.
 */
using DalviTraManager;
using QRCoder;
using System.IO;
using System.Windows.Media.Imaging;

namespace DalviTraTools
{
    /// <summary>
    /// 二维码
    /// </summary>
    public static class QRCoderHelper
    {
        /// <summary>
        /// 文字的二维码图片
        /// </summary>
        public static BitmapImage Create(string text)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q))
            {
                var png = new PngByteQRCode(data).GetGraphic(10);
                return ImageUtils.FromStream(new MemoryStream(png));
            }
        }
    }
}
