using System;

namespace DalviTraTools
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// 1970年起的时间戳
        /// </summary>
        /// <param name="inSeconds">true 为秒，false 为毫秒</param>
        public static long GetTimeStamp(bool inSeconds)
        {
            var span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return inSeconds ? (long)span.TotalSeconds : (long)span.TotalMilliseconds;
        }

        /// <summary>
        /// 新的唯一id
        /// </summary>
        public static string GetOneId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
