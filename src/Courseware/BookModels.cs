/*
 * Data classes for a book page with its image and areas, catalog entries, the entries of a
 * courseware folder's resource, templateImport and cloudResource files, and the package the server
 * sends back for a courseware.
 */
using System.Collections.Generic;

namespace DalviTra.Courseware
{
    /// <summary>
    /// 书本的一页
    /// </summary>
    public class PageModel
    {
        public int page_id { get; set; }

        public string natural_code { get; set; }

        public string manual_code { get; set; }

        public string image_url { get; set; }

        /// <summary>
        /// Slide.DititalPageImageShapeMediaName returns this as the page image's resource name for
        /// reading shapes.
        /// </summary>
        public string image_local_path { get; set; }

        public int width { get; set; }

        public int height { get; set; }

        public List<ClickDataModel> click_data { get; set; }
    }

    /// <summary>
    /// 点读区域
    /// </summary>
    public class ClickDataModel
    {
        public string audio_url { get; set; }

        public string audio_local_path { get; set; }
    }

    /// <summary>
    /// 书本目录项
    /// </summary>
    public class ReadCatalogModel
    {
        public string natural_code { get; set; }

        public int parent_id { get; set; }

        public int if_unit_node { get; set; }

        public string content { get; set; }

        public string slide_id { get; set; }
    }

    /// <summary>
    /// 课件资源（resource 文件的一项）
    /// </summary>
    public class PresentationResource
    {
        /// <summary>
        /// File name inside the courseware folder. UpdateCourseware saves the download under this
        /// name and skips the entry if that file already exists.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// When null or empty, UpdateCourseware downloads nothing for this entry.
        /// </summary>
        public string url { get; set; }

        public int update_time { get; set; }

        public int size { get; set; }
    }

    /// <summary>
    /// 课件引用的模板（templateImport 文件的一项）
    /// </summary>
    public class TemplateImport
    {
        public int template_id { get; set; }

        public string file_url { get; set; }

        public string courseware_data_url { get; set; }

        public string courseware_resource_url { get; set; }

        public string DataPath { get; set; }
    }

    public class TemplateImportChanged
    {
        public TemplateImport OldTemplate { get; set; }

        public TemplateImport NewTemplate { get; set; }
    }

    /// <summary>
    /// 课件引用的云资源（cloudResource 文件的一项）
    /// </summary>
    public class CloudResourceModel
    {
        public string id { get; set; }

        public string url { get; set; }

        public string pc_text_content { get; set; }

        public string Path { get; set; }
    }

    public class CloudResourceChanged
    {
        public CloudResourceModel OldResource { get; set; }

        public CloudResourceModel NewResource { get; set; }
    }

    /// <summary>
    /// 服务器上的课件：id、版本和文件内容
    /// </summary>
    public class CoursewarePackage
    {
        /// <summary>
        /// Copied into the local record after an upload, so later saves can match the record by
        /// sid.
        /// </summary>
        public string sid { get; set; }

        /// <summary>
        /// Becomes the local record's version after an upload or a download.
        /// </summary>
        public int version { get; set; }

        /// <summary>
        /// Keyed by file name. UpdateCourseware writes only the data, resource, templateImport and
        /// cloudResource entries and ignores any others; uploads send the same four names.
        /// </summary>
        public Dictionary<string, string> files { get; set; }
    }
}
