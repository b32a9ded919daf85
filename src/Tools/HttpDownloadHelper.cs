using DalviTra;
using DalviTraManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace DalviTraTools
{
    /// <summary>
    /// 文件下载到临时目录；回调在调用者的同步上下文上执行
    /// </summary>
    public static class HttpDownloadHelper
    {
        /// <summary>
        /// 下载一个文件
        /// </summary>
        /// <param name="url">地址，相对地址按服务器地址解析</param>
        /// <param name="finish">临时目录中的文件名，是否成功</param>
        /// <param name="progress">下载进度 0..1，可为 null</param>
        public static void DownloadFile(string url, Action<string, bool> finish, Action<double> progress)
        {
            var context = SynchronizationContext.Current;
            Task.Run(async () =>
            {
                var name = await Download(url, progress).ConfigureAwait(false);
                HttpHelper.Dispatch(context, () => finish?.Invoke(name, name != null));
            });
        }

        /// <summary>
        /// 依次下载多个文件，全部成功才算成功
        /// </summary>
        public static void DownloadFileList(List<string> urls, Action<List<string>, bool> finish)
        {
            var context = SynchronizationContext.Current;
            Task.Run(async () =>
            {
                var names = new List<string>();
                foreach (var url in urls)
                {
                    var name = await Download(url, null).ConfigureAwait(false);
                    if (name == null)
                    {
                        HttpHelper.Dispatch(context, () => finish?.Invoke(names, false));
                        return;
                    }
                    names.Add(name);
                }
                HttpHelper.Dispatch(context, () => finish?.Invoke(names, true));
            });
        }

        /// <summary>
        /// 文件在临时目录中的名字：地址的 MD5 加扩展名
        /// </summary>
        private static string GetFileName(string url)
        {
            var ext = FileManager.GetFileExtName(url, "");
            return DataHelper.Md5(url) + (string.IsNullOrEmpty(ext) ? "" : "." + ext);
        }

        private static async Task<string> Download(string url, Action<double> progress)
        {
            try
            {
                var name = GetFileName(url);
                var address = new Uri(new Uri(GlobalConfig.ServerUrl), url);
                using (var reply = await HttpHelper.Client.GetAsync(address, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    reply.EnsureSuccessStatusCode();
                    var total = reply.Content.Headers.ContentLength ?? 0;
                    var path = FileManager.GetTempPath(name);
                    using (var input = await reply.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    using (var output = File.Create(path))
                    {
                        var buffer = new byte[81920];
                        long done = 0;
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            done += read;
                            if (total > 0) progress?.Invoke((double)done / total);
                        }
                    }
                }
                progress?.Invoke(1);
                return name;
            }
            catch (Exception ex)
            {
                LogHelper.Log(url + " " + ex.Message);
                return null;
            }
        }
    }
}
