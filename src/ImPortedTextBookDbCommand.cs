using fastJSON;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalviTra
{
    /// <summary>
    /// 本地教材数据（随程序发布的 Data/subjects.json）
    /// </summary>
    public static class ImPortedTextBookDbCommand
    {
        /// <summary>
        /// 学科列表
        /// </summary>
        public static List<SubjectModel> QuerySubjectData()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "subjects.json");
            return File.Exists(path) ? JSON.ToObject<List<SubjectModel>>(File.ReadAllText(path)) : new List<SubjectModel>();
        }
    }
}
