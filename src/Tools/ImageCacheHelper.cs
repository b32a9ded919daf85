using DalviTraManager;
using System.IO;
using System.Windows.Media.Imaging;

namespace DalviTraTools
{
    /// <summary>
    /// 本地图片读取
    /// </summary>
    public static class ImageCacheHelper
    {
        /// <summary>
        /// 按宽度解码的图片
        /// </summary>
        public static BitmapImage GetDistBitmapImage(string path, int width)
        {
            return ImageUtils.FromStream(new MemoryStream(File.ReadAllBytes(path)), width);
        }
    }
}
