using System;
using System.ComponentModel;
using System.Threading;

namespace DalviTraManager
{
    /// <summary>
    /// 短消息提示：主窗口显示 Message 几秒钟
    /// </summary>
    public static class TipManager
    {
        private static string message;
        private static Timer timer;

        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        /// <summary>
        /// 当前提示
        /// </summary>
        public static string Message
        {
            get { return message; }
            private set
            {
                message = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs("Message"));
            }
        }

        /// <summary>
        /// 显示提示，3秒后消失
        /// </summary>
        public static void Tips(string text)
        {
            Message = text;
            timer?.Dispose();
            timer = new Timer(_ => { if (Message == text) Message = null; }, null, 3000, Timeout.Infinite);
        }
    }
}
