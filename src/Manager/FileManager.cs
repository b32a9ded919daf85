using DalviTra;
using fastJSON;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalviTraManager
{
    /// <summary>
    /// 本地文件：数据目录、临时目录、课件目录
    /// </summary>
    public static class FileManager
    {
        /// <summary>
        /// 本地文件类型
        /// </summary>
        public enum LocalFileType
        {
            Other,
            Image,
            Audio,
            Video,
            HtmlTool
        }

        /// <summary>
        /// 数据目录（设置 DataFolder，相对于程序目录）
        /// </summary>
        public static string DataFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalConfig.DataFolder); }
        }

        /// <summary>
        /// 以 JSON 保存对象；null 写空文件
        /// </summary>
        /// <param name="keepBackup">覆盖前把原文件留作 .bak</param>
        public static void SaveToFile(object obj, string path, bool keepBackup = false)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (keepBackup && File.Exists(path))
            {
                File.Copy(path, path + ".bak", true);
            }
            File.WriteAllText(path, obj == null ? string.Empty : JSON.ToJSON(obj));
        }

        /// <summary>
        /// 文件内容，不存在为 null
        /// </summary>
        public static string ReadFile(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        /// <summary>
        /// JSON 列表文件的内容；文件不存在或为空时为空列表
        /// </summary>
        public static List<T> ReadList<T>(string path)
        {
            var json = ReadFile(path);
            return (string.IsNullOrWhiteSpace(json) ? null : JSON.ToObject<List<T>>(json)) ?? new List<T>();
        }

        public static bool IsFileExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// 临时目录中的文件路径
        /// </summary>
        public static string GetTempPath(string name)
        {
            var folder = Path.Combine(DataFolder, "temp");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// 新建一个课件目录
        /// </summary>
        public static string CreateNewPresentationPath()
        {
            var folder = Path.Combine(DataFolder, "courseware", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// 地址的扩展名（不带点），没有时为 defaultExt
        /// </summary>
        public static string GetFileExtName(string url, string defaultExt)
        {
            var path = url ?? string.Empty;
            var end = path.IndexOfAny(new[] { '?', '#' });
            if (end >= 0) path = path.Substring(0, end);
            var ext = Path.GetExtension(path.Substring(path.LastIndexOf('/') + 1));
            return string.IsNullOrEmpty(ext) ? defaultExt : ext.TrimStart('.').ToLowerInvariant();
        }

        public static LocalFileType GetFileType(string url)
        {
            switch (GetFileExtName(url, ""))
            {
                case "png":
                case "jpg":
                case "jpeg":
                case "gif":
                case "bmp":
                    return LocalFileType.Image;
                case "mp3":
                case "wav":
                case "m4a":
                    return LocalFileType.Audio;
                case "mp4":
                case "avi":
                case "wmv":
                    return LocalFileType.Video;
                case "html":
                case "htm":
                    return LocalFileType.HtmlTool;
                default:
                    return LocalFileType.Other;
            }
        }
    }
}
