/*
 * A book entry. Plain properties carry the book's data. The state properties for sync, animation,
 * courseware loading, download progress and button visibility raise change notifications through
 * ObservableObject.Set.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace DalviTra
{
    /// <summary>
    /// 数字教材/教辅/套卷书本
    /// </summary>
    public class DigitalTeachingCourseModel : ObservableObject
    {
        /// <summary>
        /// Backing fields for the notifying properties below. Write through the properties, since
        /// assigning a field directly raises no PropertyChanged.
        /// </summary>
        private bool _have_sync;
        private bool isPlayAnim;
        private bool isOpenCourseWareLoading;
        private string downLoadState;
        private int downloadCurrent;
        private string downloadCurrentStr;
        private bool isShowAICourseButton;
        private bool isShowCourseWareButton;

        /// <summary>
        /// This and the other auto-properties raise no notification, so a binding does not see
        /// changes made to them after it has read them.
        /// </summary>
        public int id { get; set; }

        public string name { get; set; }

        /// <summary>
        /// 1教材 2教辅 3套卷
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 课件id，空或"0"为无课件
        /// </summary>
        public string sid { get; set; }

        public int period { get; set; }

        public int grade_id { get; set; }

        public int volume { get; set; }

        public int edition_id { get; set; }

        public string edition_name { get; set; }

        /// <summary>
        /// Null when the data carries no module list, so lookups of module ids must allow for that.
        /// </summary>
        public List<ModuleModel> module_list { get; set; }

        public List<SubjectModel> subject_list { get; set; }

        public string grade_volume_title { get; set; }

        public string teaching_book_Str { get; set; }

        /// <summary>
        /// 分享链接需要同步
        /// </summary>
        public bool have_sync
        {
            get { return _have_sync; }
            // Set compares with the old value and raises PropertyChanged only when the value
            // differs, so assigning the same value again is silent.
            set { Set(ref _have_sync, value); }
        }

        public bool IsPlayAnim
        {
            get { return isPlayAnim; }
            set { Set(ref isPlayAnim, value); }
        }

        public bool IsOpenCourseWareLoading
        {
            get { return isOpenCourseWareLoading; }
            set { Set(ref isOpenCourseWareLoading, value); }
        }

        /// <summary>
        /// "0"成功 "1"失败 "2"创建中
        /// </summary>
        public string DownLoadState
        {
            get { return downLoadState; }
            // Held as a string, so comparisons must use the quoted codes, e.g. "2", not the number
            // 2.
            set { Set(ref downLoadState, value); }
        }

        public int DownloadCurrent
        {
            get { return downloadCurrent; }
            // DownloadCurrent and DownloadCurrentStr are separate values; setting one does not
            // update the other.
            set { Set(ref downloadCurrent, value); }
        }

        public string DownloadCurrentStr
        {
            get { return downloadCurrentStr; }
            set { Set(ref downloadCurrentStr, value); }
        }

        public bool IsShowAICourseButton
        {
            get { return isShowAICourseButton; }
            // Set from outside this class; nothing here derives the button flags from module_list.
            set { Set(ref isShowAICourseButton, value); }
        }

        public bool IsShowCourseWareButton
        {
            get { return isShowCourseWareButton; }
            set { Set(ref isShowCourseWareButton, value); }
        }
    }

    /// <summary>
    /// 书本的功能模块（21 AI课程，27 课件）
    /// </summary>
    public class ModuleModel
    {
        public int module_id { get; set; }
    }

    /// <summary>
    /// 学科
    /// </summary>
    public class SubjectModel
    {
        public int id { get; set; }

        public int subject_id { get; set; }

        public string name { get; set; }

        public string subject_name { get; set; }
    }
}
