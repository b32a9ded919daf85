/*
 * Starts the external browser program named in the settings and writes text to the clipboard with
 * retries. A browser start failure is logged and shown as a tip. Only the last clipboard failure
 * is logged.
 */
using DalviTraTools;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace DalviTra
{
    /// <summary>
    /// 常用操作
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// 用浏览器程序打开地址
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="singleId">窗口标识</param>
        public static void OpenDalviTraBrowser(string url, string singleId)
        {
            try
            {
                // Both url and singleId are wrapped in double quotes so each stays one argument
                // even with spaces, e.g. url "a b" and id "w1" give "a b" "w1". UseShellExecute
                // false runs the program file directly.
                Process.Start(new ProcessStartInfo(GlobalConfig.BrowserPath, string.Format("\"{0}\" \"{1}\"", url, singleId)) { UseShellExecute = false });
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                DalviTraManager.TipManager.Tips("浏览器启动失败");
            }
        }

        /// <summary>
        /// 用浏览器程序打开地址，urlSuffix 接在地址后
        /// </summary>
        public static void OpenDalviTraBrowser(string url, string urlSuffix, string singleId)
        {
            // Plain concatenation with no separator added between url and urlSuffix.
            OpenDalviTraBrowser(url + urlSuffix, singleId);
        }

        /// <summary>
        /// 设置剪贴板文字，剪贴板被占用时重试
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="tries">最多尝试次数</param>
        public static void SetClipboard(string text, int tries)
        {
            // With tries 0 or less nothing is attempted. With tries 3 there are up to three
            // attempts about 100 ms apart.
            for (int i = 1; i <= tries; i++)
            {
                try
                {
                    // Null becomes an empty string, because Clipboard.SetText throws on null.
                    Clipboard.SetText(text ?? string.Empty);
                    return;
                }
                catch (Exception ex)
                {
                    if (i == tries)
                    {
                        LogHelper.Log(ex);
                    }
                    Thread.Sleep(100);
                }
            }
        }
    }
}
