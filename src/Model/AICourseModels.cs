using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace DalviTraModel.QjConfigModel
{
    /// <summary>
    /// 版本（出版社）
    /// </summary>
    public class EditionAndPublisherModel
    {
        public int id { get; set; }

        public string name { get; set; }
    }

    /// <summary>
    /// 课程系列，可有子系列
    /// </summary>
    public class AICourseClassifyModel
    {
        public int id { get; set; }

        public string name { get; set; }

        public List<AICourseClassifyModel> children { get; set; }
    }

    /// <summary>
    /// AI课程
    /// </summary>
    public class AICourseModel : ObservableObject
    {
        private bool isShowAICourseButton;

        public int id { get; set; }

        public string course_name { get; set; }

        public int grade_id { get; set; }

        public int volume { get; set; }

        public int subject_id { get; set; }

        public string subject_name { get; set; }

        public string grade_volume_title { get; set; }

        public bool IsShowAICourseButton
        {
            get { return isShowAICourseButton; }
            set { Set(ref isShowAICourseButton, value); }
        }
    }
}
