using DalviTraManager;
using System;
using System.IO;

namespace DalviTraTools
{
    /// <summary>
    /// 日志，写入数据目录的 log.txt
    /// </summary>
    public static class LogHelper
    {
        private static readonly object Sync = new object();

        public static void Log(object message)
        {
            try
            {
                lock (Sync)
                {
                    Directory.CreateDirectory(FileManager.DataFolder);
                    File.AppendAllText(Path.Combine(FileManager.DataFolder, "log.txt"), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
