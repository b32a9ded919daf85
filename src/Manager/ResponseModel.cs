using fastJSON;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace DalviTraManager.QjConfig
{
    /// <summary>
    /// 服务器应答：code 0 为成功
    /// </summary>
    public class ResponseModel
    {
        public int code { get; set; }

        public string msg { get; set; }

        public object data { get; set; }

        /// <summary>
        /// 分页：total_count, total_pages
        /// </summary>
        public Dictionary<string, object> paginator { get; set; }

        /// <summary>
        /// data 转为 T；T 为 object 时，对象为 Dictionary&lt;string, object&gt;
        /// </summary>
        public T GetData<T>()
        {
            return data == null ? default(T) : JSON.ToObject<T>(JSON.ToJSON(data));
        }

        /// <summary>
        /// data 为数组时的列表，否则 null
        /// </summary>
        public List<T> GetListData<T>()
        {
            return data is JArray ? GetData<List<T>>() : null;
        }

        public string GetDataString()
        {
            return data as string ?? (data == null ? null : JSON.ToJSON(data));
        }
    }
}
