using System.Security.Cryptography;
using System.Text;

namespace DalviTraTools
{
    /// <summary>
    /// 数据工具
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// UTF-8 文字的 MD5，小写十六进制；null 按空串计算
        /// </summary>
        public static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var builder = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
