using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace DalviTra
{
    /// <summary>
    /// 学段、年级、学科、学期筛选项
    /// </summary>
    public class StageGradeModel : ObservableObject
    {
        private bool itemIsSelected;

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 年级所属学段
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// "更多"下拉中的子项
        /// </summary>
        public ObservableCollection<StageGradeModel> ChildItems { get; set; }

        public bool ItemIsSelected
        {
            get { return itemIsSelected; }
            set { Set(ref itemIsSelected, value); }
        }
    }
}
