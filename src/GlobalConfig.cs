/*
 * Static settings read from the application's appSettings when the class is first used. Each
 * setting has a public setter so code can replace it at run time. PresentationVersion becomes 1
 * when its key is missing or is not an integer, e.g. "abc".
 */
using System.Configuration;

namespace DalviTra
{
    /// <summary>
    /// 全局配置，读自 App.config
    /// </summary>
    public static class GlobalConfig
    {
        /// <summary>
        /// 内容服务器地址
        /// </summary>
        public static string ServerUrl { get; set; } = ConfigurationManager.AppSettings["ServerUrl"];

        /// <summary>
        /// 课程制作页地址
        /// </summary>
        public static string CourseMarkingUrl { get; set; } = ConfigurationManager.AppSettings["CourseMarkingUrl"];

        /// <summary>
        /// Null when the key is missing, like every string setting here except DataFolder, which
        /// falls back to "UserData".
        /// </summary>
        public static string BFY_SCOPE_NAME { get; set; } = ConfigurationManager.AppSettings["BFY_SCOPE_NAME"];

        /// <summary>
        /// 新建课件的格式版本
        /// </summary>
        public static int PresentationVersion { get; set; } = int.TryParse(ConfigurationManager.AppSettings["PresentationVersion"], out var v) ? v : 1;

        /// <summary>
        /// 课件编辑器程序
        /// </summary>
        public static string EditorPath { get; set; } = ConfigurationManager.AppSettings["EditorPath"];

        /// <summary>
        /// 浏览器程序
        /// </summary>
        public static string BrowserPath { get; set; } = ConfigurationManager.AppSettings["BrowserPath"];

        /// <summary>
        /// 本地数据目录（相对于程序目录）
        /// </summary>
        public static string DataFolder { get; set; } = ConfigurationManager.AppSettings["DataFolder"] ?? "UserData";
    }
}
