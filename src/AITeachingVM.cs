/*
 * Supplies the filter lists, the paged course list and an open command for a screen that browses
 * AI courses, as a view model that notifies bindings of each property change. Show loads the
 * subjects from the local database. Selecting a subject fetches that subject's editions and then
 * its course series over HTTP, and once both lists are filled a course-list request is sent. Every
 * filter setter sets PageIndex to 0, and the PageIndex setter always reloads, so any filter change
 * fetches the first page again. IsShowLodingPic serves as a shared busy flag:
 * GetDigitalTeachingData returns at once while it is set, and the edition and series loader uses
 * this to hold back reloads until its lists are complete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using System.ComponentModel.Composition;
using DalviTraManager.QjConfig;
using DalviTraModel.QjConfigModel;

namespace DalviTra
{
    /// <summary>
    /// Holds the filter selections, the busy flag and the current page of courses that the methods
    /// below read and write.
    /// </summary>
    public class AITeachingVM : DigitalTeachingShare
    {
       
        /// <summary>
        /// Set both by the Instance getter and by the constructor, so the most recently constructed
        /// object is the one Instance returns from then on.
        /// </summary>
        private static AITeachingVM _instance;
        public static AITeachingVM Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new AITeachingVM();
                return _instance;
            }
        }

        /// <summary>
        /// Subjects as loaded by GetSubjectRefreshShow, with the 全部学科 entry at index 0.
        /// ConvertSubjectString looks names up here and falls back to 学科 while the list is empty.
        /// </summary>
        List<StageGradeModel> _subjects = new List<StageGradeModel>();//学科集
        private string _digitalName = "AI课程";

        /// <summary>
        /// Builds the fixed stage, grade and term lists. AllGradeData must be assigned before
        /// SchoolDataSelected, because that setter filters AllGradeData and then reads
        /// GradeData[0]. Selecting the first stage and term also sets PageIndex, but those reloads
        /// return early because CourseData and the edition and series lists are still empty.
        /// </summary>
        public AITeachingVM()
        {
            _instance = this;
            SchoolData = new ObservableCollection<StageGradeModel>()
            {
                new StageGradeModel() { Id = 0, Name = "全部学段" },
                new StageGradeModel() { Id = 1, Name = "小学" },
                new StageGradeModel() { Id = 2, Name = "初中" },
                new StageGradeModel() { Id = 3, Name = "高中" }
            };

            var grades = new ObservableCollection<StageGradeModel>()
            {
                new StageGradeModel() { Id = 0, Name = "全部年级", ParentId = 0 }
            };
            // Grades 1 to 6 get ParentId 1, the 小学 stage; ParentId is the key that
            // SchoolDataSelected filters on.
            for (int i = 1; i < 7; i++)
            {
                grades.Add(new StageGradeModel() { Id = i, Name = NumberToChinese(i) + "年级", ParentId = 1 });
            }
            // Ids 7 to 9 are numbered from one again, so Id 8 gets 初 followed by
            // NumberToChinese(2), under stage 2.
            for (int i = 7; i < 10; i++)
            {
                grades.Add(new StageGradeModel() { Id = i, Name = "初" + NumberToChinese(i - 6), ParentId = 2 });
            }
            // Ids 10 to 12 map to stage 3 in the same way, with i - 9 giving 1 to 3.
            for (int i = 10; i <= 12; i++)
            {
                grades.Add(new StageGradeModel() { Id = i, Name = "高" + NumberToChinese(i - 9), ParentId = 3 });
            }
            AllGradeData = grades;

            // Term ids are sent as the volume in the course request. The value -1 stands for all
            // terms, and a null selection is also sent as -1.
            VolumeData = new ObservableCollection<StageGradeModel>()
            {
                new StageGradeModel() { Id = -1, Name = "全部学期" },
                new StageGradeModel() { Id = 0, Name = "全一册" },
                new StageGradeModel() { Id = 1, Name = "上册" },
                new StageGradeModel() { Id = 2, Name = "下册" }
            };
            SchoolDataSelected = SchoolData[0];
            VolumeSelected = VolumeData[0];
        }

        public string DigitalName
        {
            get { return _digitalName; }
            set {this.Set(ref _digitalName, value);}
        }

        /// <summary>
        /// Busy flag: while it is true, GetDigitalTeachingData returns without sending a request,
        /// so overlapping loads are skipped rather than queued.
        /// </summary>
        bool isShowLodingPic = false;
        public bool IsShowLodingPic
        {
            get { return isShowLodingPic; }
            set
            {
                this.Set(ref isShowLodingPic, value);
            }
        }

        bool _isCheckComboxButton = false;  //条件筛选框是不是一直展开
        public bool IsCheckComboxButton
        {
            get { return _isCheckComboxButton; }
            set { this.Set(ref _isCheckComboxButton, value); }
        }

        StageGradeModel courseDataSelected = null;
        public StageGradeModel CourseDataSelected
        {
            get { return courseDataSelected;}
            set
            {
                // Stored first, because GetEditionsAndAICourseClassify reads CourseDataSelected to
                // pick the subject id.
                courseDataSelected = value;
                // Each new subject reloads that subject's editions and course series; null (the
                // "全部" button) loads those of all subjects, as "全部学科" does.
                GetEditionsAndAICourseClassify();
                RaisePropertyChanged("CourseDataSelected");
            }
        }

        ObservableCollection<StageGradeModel> courseData = null;
        public ObservableCollection<StageGradeModel> CourseData
        {
            get { return courseData; }
            set
            {
                courseData = value;
                // The inherited DigitalTeachingData is checked so that a first assignment attempts
                // a load. GetDigitalTeachingData still returns early until the editions and course
                // series have arrived.
                if (DigitalTeachingData == null)
                {
                    GetDigitalTeachingData();
                }
                RaisePropertyChanged("CourseData");
            }
        }

        #region 年级阶段
        ObservableCollection<StageGradeModel> schoolData = null;
        public ObservableCollection<StageGradeModel> SchoolData
        {
            get { return schoolData; }
            set
            {
                schoolData = value;
                RaisePropertyChanged("SchoolData");
            }
        }

        StageGradeModel schoolDataSelected = null;
        public StageGradeModel SchoolDataSelected
        {
            get { return schoolDataSelected; }
            set
            {
                schoolDataSelected = value;

                // A non-zero stage shows only its grades, with a new "全部" entry (Id 0) first.
                // Stage 0, or null from the "全部" button, shows the full list.
                if (value != null && value.Id != 0)
                {
                    // Example: stage 2 keeps Ids 7, 8 and 9, and the inserted 全部 entry makes four
                    // items, so GradeData[0] below always exists.
                    var grades = new ObservableCollection<StageGradeModel>(AllGradeData.Where(r => r.ParentId == value.Id).ToList());
                    grades.Insert(0, new StageGradeModel() { Id = 0, Name = "全部" });
                    GradeData = grades;
                }
                else
                {
                    GradeData = AllGradeData;
                }
                // Setting the grade resets PageIndex, which triggers a reload. The PageIndex
                // assignment that follows reloads again, and that second call returns early if the
                // first one still has IsShowLodingPic set.
                GradeDataSelected = GradeData[0];
                PageIndex = 0;
                RaisePropertyChanged("SchoolDataSelected");
            }
        }

        ObservableCollection<StageGradeModel> allGradeData = null;
        public ObservableCollection<StageGradeModel> AllGradeData
        {
            get { return allGradeData; }
            set
            {
                allGradeData = value;
                RaisePropertyChanged("AllGradeData");
            }
        }

        ObservableCollection<StageGradeModel> gradeData = null;
        public ObservableCollection<StageGradeModel> GradeData
        {
            get { return gradeData; }
            set
            {
                gradeData = value;
                RaisePropertyChanged("GradeData");
            }
        }

        StageGradeModel gradeDataSelected = null;
        public StageGradeModel GradeDataSelected
        {
            get { return gradeDataSelected; }
            set
            {
                gradeDataSelected = value;
                // Any grade change goes back to page 0. The PageIndex setter reloads even when the
                // value is already 0.
                PageIndex = 0;
                RaisePropertyChanged("GradeDataSelected");
            }
        }



        StageGradeModel volumeSelected = null;
        public StageGradeModel VolumeSelected
        {
            get { return volumeSelected; }
            set
            {
                volumeSelected = value;
                // Changing the term resets to page 0 and reloads, the same way GradeDataSelected
                // does.
                PageIndex = 0;
                RaisePropertyChanged("VolumeSelected");
            }
        }

        #endregion

        #region 版本
        ObservableCollection<EditionAndPublisherModel> editionData = null;
        public ObservableCollection<EditionAndPublisherModel> EditionData
        {
            get { return editionData; }
            set
            {
                editionData = value;
                RaisePropertyChanged("EditionData");
            }
        }

        EditionAndPublisherModel editionSelected = null;
        public EditionAndPublisherModel EditionSelected
        {
            get { return editionSelected; }
            set
            {
                editionSelected = value;
                // Changing the edition also resets to page 0 and reloads. An edition with id 0 is
                // sent with no edition filter.
                PageIndex = 0;
                RaisePropertyChanged("EditionSelected");
            }
        }
        #endregion

        #region 课程系列
        /// <summary>
        /// Label shown for the chosen series: the series name, or the parent name and child name
        /// joined by a dash once a child series is picked.
        /// </summary>
        private string courseClassifySelectedStr;
        public string CourseClassifySelectedStr
        {
            get { return courseClassifySelectedStr; }
            set
            {
                courseClassifySelectedStr = value;
                RaisePropertyChanged("CourseClassifySelectedStr");
            }
        }


        ObservableCollection<AICourseClassifyModel> courseClassify = null;
        public ObservableCollection<AICourseClassifyModel> CourseClassify
        {
            get { return courseClassify; }
            set
            {
                courseClassify = value;
                RaisePropertyChanged("CourseClassify");
            }
        }

        AICourseClassifyModel courseClassifySelected = null;
        public AICourseClassifyModel CourseClassifySelected
        {
            get { return courseClassifySelected; }
            set
            {
                // Stored before the reload below, so GetDigitalTeachingData sends the new series.
                courseClassifySelected = value;
                // A series with children only fills the child list and does not reload; the
                // request waits until a child is picked. A series without children, or null,
                // collapses the filter panel, reloads page 0 and shows its own name.
                if (value?.children != null && value.children.Count > 0)
                {
                    CourseClassifyChildren = new ObservableCollection<AICourseClassifyModel>(value.children);
                }
                else
                {
                    CourseClassifyChildren?.Clear();
                    PageIndex = 0;
                    IsCheckComboxButton = false;
                    CourseClassifySelectedStr = value?.name;
                }
                RaisePropertyChanged("CourseClassifySelected");
            }
        }

        ObservableCollection<AICourseClassifyModel> courseClassifyChildren = null;
        public ObservableCollection<AICourseClassifyModel> CourseClassifyChildren
        {
            get { return courseClassifyChildren; }
            set
            {
                courseClassifyChildren = value;
                RaisePropertyChanged("CourseClassifyChildren");
            }
        }

        AICourseClassifyModel courseClassifyChildrenSelected = null;
        public AICourseClassifyModel CourseClassifyChildrenSelected
        {
            get { return courseClassifyChildrenSelected; }
            set
            {
                courseClassifyChildrenSelected = value;
                // Requires CourseClassifySelected to be set, since its name starts the label.
                // Example: series A with child B gives the label A-B.
                if (value != null)
                {
                    CourseClassifySelectedStr = CourseClassifySelected.name + "-" + value.name;
                    IsCheckComboxButton = false;
                    PageIndex = 0;
                }
                RaisePropertyChanged("CourseClassifyChildrenSelected");
            }
        }
        #endregion


        int pageIndex = 0; //显示的页数
        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                // Stored before the reload so the request sends the new value. The first page is
                // 0, which is the value every filter change resets to.
                pageIndex = value;
                GetDigitalTeachingData();
                RaisePropertyChanged("PageIndex");
            }
        }

        ObservableCollection<AICourseModel> _aiCourseData = null;
        public ObservableCollection<AICourseModel> AICourseData
        {
            get { return _aiCourseData; }
            set
            {
                _aiCourseData = value;
                RaisePropertyChanged("AICourseData");
            }
        }

        
        RelayCommand<AICourseModel> openClick = null;
        public RelayCommand<AICourseModel> OpenClick
        {
            get
            {
                if (openClick == null)
                {
                    // Created once and then cached. The command parameter must be a course,
                    // because its id and name are read directly.
                    openClick = new RelayCommand<AICourseModel>(model =>
                    {
                        //启动AI课程浏览器            
                        string singleId = string.Format("Ai_{0}", model.id);
                        // singleId appears both in the URL and as a separate browser argument. The
                        // course id is sent twice, as id and as course_id, and a null course name
                        // becomes an empty escaped Title.
                        string url = GlobalConfig.CourseMarkingUrl + "?token=" + UserInfo.Token.access_token + $"&Title={Uri.EscapeDataString(model.course_name ?? "")}&id={model.id}&location=aiCourseMade&fromType=wpf&type=2&ifShowTopTool=true&scope={GlobalConfig.BFY_SCOPE_NAME}&course_id={model.id}&courseType=11&SingleId={singleId}";
                        // The agency id is passed as a separate business_id argument, outside the
                        // URL built above.
                        CommonUtils.OpenDalviTraBrowser(url, $"&business_id={UserInfo.Agency_Id}", singleId); //启动课件编辑器
                    });
                }
                return openClick;
            }
        }

        /// <summary>
        /// Loads the subjects first so the filters exist, then requests page 0 before the base Show
        /// runs. The totals are then set to zero; GetDigitalTeachingData's callback writes them
        /// from the reply's paginator.
        /// </summary>
        public  void  Show(bool  ifRecord  =  true)
        {
            //获取数据标签等这样的数据
            GetSubjectRefreshShow();
            PageIndex = 0;
            base.Show(ifRecord);
            //显示中的数量
            TotalCount = 0;
            TotalPages = 0;
        }

        public  void  GetSubjectRefreshShow()
        {
            // Subjects are read only once: while CourseData holds entries, later calls keep the
            // old list and the current selection.
            if (this.CourseData == null || this.CourseData.Count == 0)
            {
                var listDB = ImPortedTextBookDbCommand.QuerySubjectData();
                if (listDB != null && listDB.Count > 0)
                {
                    var list = new List<StageGradeModel>();
                    foreach (var item in listDB)
                    {
                        var model = new StageGradeModel();
                        // Convert.ToInt32 accepts the stored id as a number or as a numeric
                        // string; a value it cannot convert throws.
                        model.Id = Convert.ToInt32(item.id);
                        model.Name = item.name;
                        list.Add(model);
                    }
                    // Guarantees a single 全部学科 entry with Id 0 at the front. Example: rows 学科(5),
                    // 语文(1) become 全部学科(0), 语文(1). Only the first matching row is removed.
                    if (list.Count(r => r.Name == "全部学科" || r.Name == "学科") == 0)
                    {
                        list.Insert(0, new StageGradeModel() { Id = 0, Name = "全部学科" });
                    }
                    else
                    {
                        //如果有这个值那么就展示为全部学科
                        var all = list.FirstOrDefault(r => r.Name == "学科" || r.Name == "全部学科");
                        list.Remove(all);
                        list.Insert(0, new StageGradeModel() { Id = 0, Name = "全部学科"});
                    }
                    // Setting CourseData first attempts a course load, which returns early unless
                    // editions and series are already loaded. Selecting index 0 then starts the
                    // edition and series requests for subject 0.
                    CourseData= new ObservableCollection<StageGradeModel>(list);
                    // _subjects refers to the same list object, so ConvertSubjectString maps
                    // subject 0 to 全部学科.
                    _subjects = list;
                    CourseDataSelected = CourseData[0]; //跳过这个选项
                }
            }
        }

        public void GetDigitalTeachingData(string searchText = "")
        {
            // Returns while another load is running; a call skipped here is not retried.
            if (IsShowLodingPic) return;
            // Editions and series arrive asynchronously after a subject is chosen, so no request
            // is sent until both lists have at least one entry.
            if (CourseData == null || CourseData.Count == 0 || EditionData == null || EditionData.Count == 0 || CourseClassify == null || CourseClassify.Count == 0)
            {
                return;
            }
            // The flag is set before the permission check and cleared in the HTTP callbacks, when
            // the permission check reports failure and when the try block throws.
            IsShowLodingPic = true;
            //清空之前的数据
            this.AICourseData?.Clear();
            // The previous page is emptied before the permission call. Replies assign a new
            // collection rather than refilling this one.
            GetAccountPermission((success) => 
            {
                if (!success) { IsShowLodingPic = false; return; }
                try
                {
                    // Null selections are sent as 0 for grade and subject, the ids of the 全部
                    // entries.
                    var gradeId = this.GradeDataSelected?.Id;
                    var subjectId = this.CourseDataSelected?.Id;
                    // A null volume (the "全部" button) is sent as -1, the "全部学期" id.
                    var volume = this.VolumeSelected?.Id ?? -1;
                    // 全部版本 (id 0) and a null edition both give a null edition_id. With no edition,
                    // null?.id is null, null == 0 is false, and the ToString branch also yields
                    // null.
                    var edition_id = this.EditionSelected?.id == 0 ? null : this.EditionSelected?.id.ToString();
                    //默认全部课程是零
                    // A series with children sends the chosen child's id, a series without children its own id.
                    var course_series_id = this.CourseClassifySelected?.id == 0 ? null : (this.CourseClassifySelected?.children?.Count > 0 ? (this.CourseClassifyChildrenSelected?.id.ToString() ?? "0") : this.CourseClassifySelected?.id.ToString());
                    // Example for course_series_id: series 5 with child 12 chosen sends "12", and
                    // with no child chosen sends "0". Series 7 without children sends "7". 全部课程系列
                    // (id 0) and a null series send null.
                    HttpHelper.Post(HttpParam.GetAITeachingData(this.PageIndex, this.PageSize, gradeId ?? 0, subjectId ?? 0, volume, edition_id, course_series_id, searchText),
                    (string result, ResponseModel response) =>
                    {
                        // Cleared before anything else, so later loads are accepted even if
                        // processing this reply throws.
                        this.IsShowLodingPic = false;
                        var listData = response.GetListData<AICourseModel>();
                        if (listData != null)
                        {
                            foreach (var item in listData)
                            {
                                // Example: grade 8 with volume 1 gives 初二上册. Grade 0 with volume 2
                                // gives 下册, because grade 0 maps to an empty string.
                                item.grade_volume_title = $"{ConvertGradeString(item.grade_id)}{ConvertVolumeString(item.volume)}";
                                item.subject_name = ConvertSubjectString(item.subject_id);
                                // IsHaveAITeaching was set by the permission reply that preceded
                                // this request.
                                item.IsShowAICourseButton = this.IsHaveAITeaching;
                            }
                        }
                        if (listData != null && listData.Count > 0)
                        {
                            this.AICourseData = new ObservableCollection<AICourseModel>(listData);
                        }
                        else
                        {
                            this.AICourseData = new ObservableCollection<AICourseModel>();
                            //条目数量
                            this.TotalCount = 0;
                            //一共分页几页
                            this.TotalPages = 0;
                        }
                        // Totals come from the paginator when it is present, replacing the zeros
                        // set above for an empty page.
                        if (response.paginator != null && response.paginator.Count > 0)
                        {
                            //显示中的数量
                            this.TotalCount = Convert.ToInt32(response.paginator["total_count"]);
                            //一共分页几页
                            this.TotalPages = Convert.ToInt32(response.paginator["total_pages"]);
                        }
                        else
                        {
                            this.TotalCount = 0;
                            this.TotalPages = 0;
                        }
                    }, (err) =>
                    {
                        this.IsShowLodingPic = false;
                        this.AICourseData = new ObservableCollection<AICourseModel>(); //标识为没有数据 显示页面/服务器错误页面
                        //条目数量
                        this.TotalCount = 0;
                        //一共分页几页
                        this.TotalPages = 0;
                    });
                }
                catch (Exception e)
                {
                    // The exception is written to the console and the already-emptied list stays
                    // as it is.
                    IsShowLodingPic = false;
                    Console.WriteLine(e);
                }
            }); //end GetAccountPermission
        }

        /// <summary>
        /// Loads the editions and then the course series for the selected subject (0, all
        /// subjects, when none is selected), one request after the other. The subject id is read
        /// once, so a change while the requests run cannot break their replies. The series request starts only after editions succeed, so EditionData
        /// is filled before CourseClassify. A failure in either request clears IsShowLodingPic.
        /// </summary>
        void GetEditionsAndAICourseClassify()
        {
            // Set first so that course loads triggered while the two lists arrive return early.
            IsShowLodingPic = true;
            var subjectId = CourseDataSelected?.Id ?? 0;
            HttpHelper.Post(HttpParam.GetTallEditionData(subjectId),
                 (string result, ResponseModel response) =>
                 {
                     var editions = response.GetListData<EditionAndPublisherModel>();
                     // A missing list becomes empty, and the inserted 全部版本 entry means EditionData
                     // always has at least one item.
                     EditionData = new ObservableCollection<EditionAndPublisherModel>(editions ?? new List<EditionAndPublisherModel>());
                     EditionData.Insert(0, new EditionAndPublisherModel() { id = 0, name = "全部版本" });
                     HttpHelper.Post(HttpParam.GetAICourseClassifyData(subjectId),
                              (string resultAi, ResponseModel responseAi) =>
                              {
                                  var courseClassify = responseAi.GetListData<AICourseClassifyModel>();
                                  CourseClassify = new ObservableCollection<AICourseClassifyModel>(courseClassify ?? new List<AICourseClassifyModel>());
                                  // 全部课程系列 has id 0 and no children, so selecting it takes the
                                  // childless branch of CourseClassifySelected.
                                  CourseClassify.Insert(0, new AICourseClassifyModel() { id = 0, name = "全部课程系列" });
                                  if (EditionData.Count > 0)
                                  {
                                      // Raised again so the reload caused by EditionSelected's
                                      // PageIndex reset returns early.
                                      IsShowLodingPic = true;
                                      EditionSelected = EditionData[0];
                                  }
                                  if (CourseClassify.Count > 0)
                                  {
                                      // Cleared just before the first series is selected. Its
                                      // setter resets PageIndex, and that single reload runs with
                                      // editions and series both in place.
                                      IsShowLodingPic = false;
                                      CourseClassifySelected = CourseClassify[0];
                                  }
                                  else
                                  {
                                      IsShowLodingPic = false;
                                      GetDigitalTeachingData();
                                  }
                              },
                              ((errorMessage) =>
                              {
                                  // Only the flag is cleared. EditionData keeps the new list,
                                  // while CourseClassify keeps the previous subject's series.
                                  IsShowLodingPic = false;
                              }));
                 },
                 (err) =>
                 {
                     IsShowLodingPic = false;
                 });
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <param name="success"></param>
        void GetAccountPermission(Action<bool> success)
        {
            HttpHelper.Post(HttpParam.GetAccountPermission(),
                     (string msg, ResponseModel response) =>
                     {
                         // Expects data to be a dictionary holding a function dictionary; any
                         // other shape reports failure.
                         var data = response.GetData<object>() as Dictionary<string, object>;
                         // A missing key yields a default pair whose Value is null, so functions
                         // ends up null.
                         var functions = data?.Where(r => r.Key == "function").FirstOrDefault().Value as Dictionary<string, object>;
                         if (functions != null)
                         {
                             //AI课程编辑
                             if (functions.TryGetValue("AICurriculum_make", out var aiCurriculumMake))
                             {
                                 // The value must be a boxed bool for this cast. Without the key,
                                 // IsHaveAITeaching keeps its previous value and the check still
                                 // succeeds.
                                 this.IsHaveAITeaching = (bool)aiCurriculumMake;
                             }
                             success(true);
                         }
                         else
                         {
                             success(false);
                         }
                     },
                     (string fail) =>
                     {
                         success(false);
                     });
        }

        /// <summary>
        /// 年级转换
        /// </summary>
        string ConvertGradeString(int gradeid)
        {
            // Ids follow the grade list built in the constructor. Grade 0 and unknown ids give an
            // empty string, so only the term shows.
            switch (gradeid)
            {
                case 0:
                    return "";
                case 1:
                    return "一年级";
                case 2:
                    return "二年级";
                case 3:
                    return "三年级";
                case 4:
                    return "四年级";
                case 5:
                    return "五年级";
                case 6:
                    return "六年级";

                case 7:
                    return "初一";
                case 8:
                    return "初二";
                case 9:
                    return "初三";

                case 10:
                    return "高一";
                case 11:
                    return "高二";
                case 12:
                    return "高三";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Unknown volumes fall back to 全学期, the same text as 0.
        /// </summary>
        string ConvertVolumeString(int volume)
        {
            //0-全学期  1 - 上册   2-下册
            switch (volume)
            {
                case 0:
                    return "全学期";
                case 1:
                    return "上册";
                case 2:
                    return "下册";

                default:
                    return "全学期";
            }
        }
        string ConvertSubjectString(int subject)
        {
            // While the list is empty, the placeholder 学科 is returned. A loaded list with no
            // matching id gives null, and subject 0 gives 全部学科.
            if (_subjects.Count > 0)
            {
                return _subjects.FirstOrDefault(r => r.Id == subject)?.Name;
            }
            return "学科";
        }
    }
}
