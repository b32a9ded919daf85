using System.Collections.Generic;

namespace DalviTra
{
    /// <summary>
    /// 一次请求：接口路径与参数
    /// </summary>
    public class HttpRequestParam
    {
        public string Path { get; set; }

        /// <summary>
        /// The dictionary is sent as the JSON body of the request.
        /// </summary>
        public Dictionary<string, object> Params { get; } = new Dictionary<string, object>();

        /// <summary>
        /// 添加参数；null 值不发送，服务器按"全部"处理
        /// </summary>
        public HttpRequestParam Add(string name, object value)
        {
            // Only null references are dropped. Value types such as int are always sent, even 0. A
            // later Add with the same name overwrites the earlier value.
            if (value != null)
            {
                Params[name] = value;
            }
            return this;
        }
    }

    /// <summary>
    /// 内容服务器各接口的请求
    /// </summary>
    public static class HttpParam
    {
        private static HttpRequestParam Api(string path)
        {
            // Path must start with '/' because it is appended to ServerUrl.
            return new HttpRequestParam { Path = path };
        }

        /// <summary>
        /// 课件的同步地址（带签名）
        /// </summary>
        public static HttpRequestParam GetSyncFenneViaUrl(string sid)
        {
            return Api("/api/courseware/sync_url").Add("sid", sid);
        }

        /// <summary>
        /// 保存书本的分享链接
        /// </summary>
        public static HttpRequestParam AddShareUrl(string url, string name, string id)
        {
            return Api("/api/share/add").Add("url", url).Add("name", name).Add("book_id", id);
        }

        /// <summary>
        /// 书本列表
        /// </summary>
        public static HttpRequestParam GetDigitalTeachingAidsData(int pageIndex, int pageSize, int stageId, int gradeId, int subjectId, int teachingAidsType, string volume, string search)
        {
            // volume and search are left out when null. The numeric filters are always sent,
            // including 0.
            return Api("/api/books/list").Add("page_index", pageIndex).Add("page_size", pageSize).Add("stage_id", stageId)
                .Add("grade_id", gradeId).Add("subject_id", subjectId).Add("type", teachingAidsType).Add("volume", volume).Add("search", search);
        }

        /// <summary>
        /// 账号功能权限
        /// </summary>
        public static HttpRequestParam GetAccountPermission()
        {
            return Api("/api/account/permission");
        }

        /// <summary>
        /// AI课程列表
        /// </summary>
        public static HttpRequestParam GetAITeachingData(int pageIndex, int pageSize, int gradeId, int subjectId, int volume, string editionId, string courseSeriesId, string search)
        {
            // editionId and courseSeriesId are left out when null. Their numeric neighbours are
            // always sent.
            return Api("/api/aicourse/list").Add("page_index", pageIndex).Add("page_size", pageSize).Add("grade_id", gradeId).Add("subject_id", subjectId)
                .Add("volume", volume).Add("edition_id", editionId).Add("course_series_id", courseSeriesId).Add("search", search);
        }

        /// <summary>
        /// 学科的版本
        /// </summary>
        public static HttpRequestParam GetTallEditionData(int subjectId)
        {
            return Api("/api/editions").Add("subject_id", subjectId);
        }

        /// <summary>
        /// 学科的课程系列
        /// </summary>
        public static HttpRequestParam GetAICourseClassifyData(int subjectId)
        {
            return Api("/api/aicourse/series").Add("subject_id", subjectId);
        }

        /// <summary>
        /// 课件的分享地址
        /// </summary>
        public static HttpRequestParam GetPresentationGuid(string id, int shareType)
        {
            return Api("/api/courseware/guid").Add("sid", id).Add("share_type", shareType);
        }

        /// <summary>
        /// 书本的页面，pageSize -1 为全部
        /// </summary>
        public static HttpRequestParam GetAllPages(int bookId, int pageSize)
        {
            // -1 is passed through unchanged.
            return Api("/api/books/pages").Add("book_id", bookId).Add("page_size", pageSize);
        }

        /// <summary>
        /// 教材（类型1）的页面，从 startIndex 起
        /// </summary>
        public static HttpRequestParam GetTextbookPages(int bookId, int startIndex)
        {
            return Api("/api/textbook/pages").Add("book_id", bookId).Add("start_index", startIndex);
        }

        /// <summary>
        /// 书本目录，pageSize -1 为全部
        /// </summary>
        public static HttpRequestParam GetBFYBookCatalogByBookId(int bookId, int pageIndex, int pageSize)
        {
            return Api("/api/books/catalog").Add("book_id", bookId).Add("page_index", pageIndex).Add("page_size", pageSize);
        }

        /// <summary>
        /// 课件所用模板的最新版本
        /// </summary>
        public static HttpRequestParam GetTemplatesBySId(string sid)
        {
            return Api("/api/courseware/templates").Add("sid", sid);
        }

        /// <summary>
        /// 云资源
        /// </summary>
        public static HttpRequestParam GetCloudResourcesByIds(List<string> ids)
        {
            // A null list is left out, and an empty list is sent as an empty array.
            return Api("/api/cloud_resources").Add("ids", ids);
        }

        /// <summary>
        /// 上传新课件
        /// </summary>
        public static HttpRequestParam AddCourseware(string name, string bookId, string type, Dictionary<string, string> files)
        {
            // files carries one entry for each record file present in the folder.
            return Api("/api/courseware/add").Add("name", name).Add("book_id", bookId).Add("type", type).Add("files", files);
        }

        /// <summary>
        /// 上传修改后的课件
        /// </summary>
        public static HttpRequestParam ChangeCourseware(string sid, int version, Dictionary<string, string> files)
        {
            // version is the local version the changes are based on.
            return Api("/api/courseware/change").Add("sid", sid).Add("version", version).Add("files", files);
        }

        /// <summary>
        /// 下载课件
        /// </summary>
        public static HttpRequestParam GetCourseware(string sid)
        {
            // A null sid sends the request without a sid parameter.
            return Api("/api/courseware/get").Add("sid", sid);
        }
    }
}
