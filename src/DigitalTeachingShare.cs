/*
 * Drives a paged, filterable list of teaching aids fetched from the server, along with the actions
 * on each item. Choosing a stage, grade, subject or term resets PageIndex to 0, and every
 * PageIndex assignment calls GetDigitalTeachingData. That method first reads the account's feature
 * flags and then requests one page, decorating each returned row with button visibility and
 * display strings. The subject list comes from GetSubjectRefreshShow, and no list request is sent
 * until that list holds entries. Subclasses choose the kind of aid by overriding TeachingAidsType,
 * which selects both the permission keys and the request filter.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DalviTraManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace DalviTra
{
    public class DigitalTeachingShare : HomeMenuBaseVM
    {
        /// <summary>
        /// Rows per request, sent with the pageIndex field in every list request; 20 unless a
        /// binding sets PageSize.
        /// </summary>
        int pageSize = 20;
        bool isSearch;
        bool isShowLodingPic;
        /// <summary>
        /// Backing value for the base TeachingAidsType only; a subclass that overrides the property
        /// keeps its own field, so this one stays 0 there.
        /// </summary>
        private int teachingAidsType;
        private ObservableCollection<StageGradeModel> schoolData;
        private StageGradeModel schoolDataSelected;
        /// <summary>
        /// Every grade of all three stages behind a head entry of Id 0; GradeData is either this
        /// list itself or a filtered copy of it, and GradeConvertToString looks grade names up
        /// here.
        /// </summary>
        private ObservableCollection<StageGradeModel> allGradeData;
        private ObservableCollection<StageGradeModel> gradeData;
        private StageGradeModel gradeDataSelected;
        private ObservableCollection<StageGradeModel> courseData;
        private StageGradeModel courseDataSelected;
        private ObservableCollection<StageGradeModel> volumeData;
        private StageGradeModel volumeSelected;
        private int pageIndex;

        /// <summary>
        /// Builds the fixed filter lists and selects the first entry of each; AllGradeData must be
        /// filled before SchoolDataSelected is set, because that setter reads it to build
        /// GradeData.
        /// </summary>
        public DigitalTeachingShare()
        {
            // Stage Ids double as the ParentId of the grades below, which is how
            // SchoolDataSelected picks the grades of one stage.
            SchoolData = new ObservableCollection<StageGradeModel>()
            {
                new StageGradeModel(){ Id = 0, Name = "全部学段"},
                new StageGradeModel(){ Id = 1, Name = "小学"},
                new StageGradeModel(){ Id = 2, Name = "初中"},
                new StageGradeModel(){ Id = 3, Name = "高中"},
            };
            var allGrades = new ObservableCollection<StageGradeModel>()
            {
                new StageGradeModel(){ Id = 0, Name = "全部年级",ParentId = 0},
            };
            // Primary grades keep their Id as the number in the name, e.g. Id 3 gives 三年级, and
            // carry ParentId 1.
            for (int i = 1; i < 7; i++)
            {
                allGrades.Add(new StageGradeModel() { Id = i, Name = NumberToChinese(i) + "年级", ParentId = 1 });
            }
            // Grades 7 to 9 are named from 1 to 3 inside the junior stage, e.g. Id 8 gives 8 - 6 = 2
            // and the name 初二.
            for (int i = 7; i < 10; i++)
            {
                allGrades.Add(new StageGradeModel() { Id = i, Name = "初" + NumberToChinese(i - 6), ParentId = 2 });
            }
            // Senior grades subtract 9, so Id 12 gives 12 - 9 = 3 and the name 高三, with ParentId
            // 3.
            for (int i = 10; i <= 12; i++)
            {
                allGrades.Add(new StageGradeModel() { Id = i, Name = "高" + NumberToChinese(i - 9), ParentId = 3 });
            }
            AllGradeData = allGrades;


            // Id -1 stands for all terms and is sent as no volume filter; the other Ids are sent
            // as text and are also matched against each row's volume to build its title.
            VolumeData = new ObservableCollection<StageGradeModel>()
            {
                new StageGradeModel(){ Id = -1, Name = "全部学期" },
                new StageGradeModel(){ Id = 0, Name = "全一册"},
                new StageGradeModel(){ Id = 1, Name = "上册" },
                new StageGradeModel(){ Id = 2, Name = "下册" },
            };
            // Selecting the first stage also selects the first grade and sets PageIndex, but each
            // resulting fetch returns at once because CourseData is still null at this point.
            SchoolDataSelected = SchoolData[0];
            VolumeSelected = VolumeData[0];
        }

        public bool IsSearch
        {
            get { return isSearch; }
            set { Set<bool>(ref isSearch, value); }
        }

        /// <summary>
        /// 加载中显示动画
        /// </summary>
        public bool IsShowLodingPic
        {
            get { return isShowLodingPic; }
            set { Set<bool>(ref isShowLodingPic, value); }
        }


        /// <summary>
        /// 1数字教材
        /// </summary>
        public virtual int TeachingAidsType
        {
            // Virtual so each subclass can supply its own kind of aid; GetAccountPermission and
            // the list request both read it through this property.
            get { return teachingAidsType; }
            set { teachingAidsType = value; RaisePropertyChanged("TeachingAidsType"); }
        }

        public ObservableCollection<StageGradeModel> SchoolData
        {
            get { return schoolData; }
            set
            {
                schoolData = value;
                RaisePropertyChanged("SchoolData");
            }
        }
        public StageGradeModel SchoolDataSelected
        {
            get { return schoolDataSelected; }
            set
            {
                schoolDataSelected = value;
                // Any nonzero stage rebuilds the grade list with a fresh "全部" head of Id 0; stage
                // 0, or null from the "全部" button, reuses the full list, whose head is also Id 0.
                if (value != null && value.Id != 0)
                {
                    // Stage Id 2, for example, keeps grades 7 to 9 (初一 to 初三) behind the new head
                    // entry.
                    var grades = new ObservableCollection<StageGradeModel>(AllGradeData.Where(r => r.ParentId == value.Id));
                    grades.Insert(0, new StageGradeModel() { Id = 0, Name = "全部" });
                    GradeData = grades;
                }
                else
                {
                    GradeData = AllGradeData;
                }
                // Selecting the head entry clears the grade filter and, through the
                // GradeDataSelected setter, starts a fetch; the PageIndex assignment after it
                // starts another, which returns early if the first is still loading.
                GradeDataSelected = GradeData[0];
                PageIndex = 0;
                RaisePropertyChanged("SchoolDataSelected");
            }
        }

        public ObservableCollection<StageGradeModel> AllGradeData
        {
            get { return allGradeData; }
            set
            {
                allGradeData = value;
                RaisePropertyChanged("AllGradeData");
            }
        }

        public ObservableCollection<StageGradeModel> GradeData
        {
            get { return gradeData; }
            set
            {
                gradeData = value;
                RaisePropertyChanged("GradeData");
            }
        }
        public StageGradeModel GradeDataSelected
        {
            get { return gradeDataSelected; }
            set
            {
                gradeDataSelected = value;
                // Each filter setter goes back to the first page, and that assignment is what
                // reloads the list.
                PageIndex = 0;
                RaisePropertyChanged("GradeDataSelected");
            }
        }

        public ObservableCollection<StageGradeModel> CourseData
        {
            get { return courseData; }
            set
            {
                courseData = value;
                // The first subject list starts a fetch on its own, since DigitalTeachingData is
                // still null then; once a fetch has assigned DigitalTeachingData, later lists rely
                // on the selection setters instead.
                if(DigitalTeachingData == null )
                {
                    GetDigitalTeachingData();
                }
                RaisePropertyChanged("CourseData");
            }
        }
        
        public StageGradeModel CourseDataSelected
        {
            get { return courseDataSelected; }
            set
            {
                courseDataSelected = value;
                PageIndex = 0;
                RaisePropertyChanged("CourseDataSelected");
            }
        }
        
        public ObservableCollection<StageGradeModel> VolumeData
        {
            get { return volumeData; }
            set
            {
                volumeData = value;
                RaisePropertyChanged("VolumeData");
            }
        }

        public StageGradeModel VolumeSelected
        {
            get { return volumeSelected; }
            set
            {
                volumeSelected = value;

                PageIndex = 0;
                RaisePropertyChanged("VolumeSelected");
            }
        }
        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                // Stored before the fetch because the request reads the pageIndex field directly;
                // any assignment, even of the current value, clears and reloads the list.
                pageIndex = value;
                GetDigitalTeachingData();
                RaisePropertyChanged("PageIndex");
            }
        }
        int totalCount;
        public int TotalCount
        {
            get { return totalCount; }
            set { Set<int>(ref totalCount, value); }
        }

        public int PageSize
        {
            get { return pageSize; }
            set { Set<int>(ref pageSize, value); }
        }

        int totalpages;
        public int TotalPages
        {
            get { return totalpages; }
            set { Set<int>(ref totalpages, value); }
        }

        ObservableCollection<DigitalTeachingCourseModel> _digitalTeachingData;
        /// <summary>
        /// 云端教学课件详情数据
        /// </summary>
        public ObservableCollection<DigitalTeachingCourseModel> DigitalTeachingData
        {
            get { return _digitalTeachingData; }
            set
            {
                _digitalTeachingData = value;
                RaisePropertyChanged("DigitalTeachingData");
            }
        }

        private string urlText = string.Empty;

        public string UrlText
        {
            get { return urlText; }
            set { urlText = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Starts as the transparent placeholder, and SharePreviewCommand puts it back before every
        /// share request.
        /// </summary>
        private BitmapImage codeImage = ImageUtils.TransparentBitmapImage;

        /// <summary>
        /// 分享二维码
        /// </summary>
        public BitmapImage CodeImage
        {
            get { return codeImage; }
            set
            {
                codeImage = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Both flags are written by GetAccountPermission before each list request and read as
        /// every fetched row decides which buttons to show; a key missing from the response leaves
        /// the previous value in place.
        /// </summary>
        public bool IsHaveAITeaching { get; set; }

        public bool IsHaveCourseTeaching { get; set; }


        RelayCommand<DigitalTeachingCourseModel> openAICourseCommand;
        public RelayCommand<DigitalTeachingCourseModel> OpenAICourseCommand
        {
            get
            {
                // Builds the page URL from the book id and the session token; the title goes
                // through Uri.EscapeDataString, with a null name sent as empty. singleId joins
                // type and id, e.g. type 2 and id 15 give 2_15, and is passed both in the query
                // and as the browser's second argument.
                return openAICourseCommand ?? (openAICourseCommand = new RelayCommand<DigitalTeachingCourseModel>((book) =>
                {
                    var singleId = string.Format("{0}_{1}", book.type, book.id);
                    CommonUtils.OpenDalviTraBrowser(GlobalConfig.CourseMarkingUrl + string.Format("/{0}", book.id) + "?token=" + UserInfo.Token.access_token
                                     + "&Title=" + Uri.EscapeDataString(book.name ?? "") + "&location=teachingAssistantsMake&fromType=wpf&type=2&ifShowTopTool=true"
                                     + "&scope=" + GlobalConfig.BFY_SCOPE_NAME + string.Format("&book_id={0}&courseType={1}&SingleId={2}", book.id,book.type,singleId)
                                     + $"&business_id={UserInfo.Agency_Id}", singleId);
                }));
            }
        }

        RelayCommand<DigitalTeachingCourseModel> sharePreviewCommand;
        public RelayCommand<DigitalTeachingCourseModel> SynchroCommand
        {
            get
            {
                // Runs two requests in sequence: the first returns the item's share URL, and the
                // second registers that URL, minus its sign parameter, under the item's name and
                // id. IsPlayAnim stays true until either request ends, and have_sync is cleared
                // only after the second one succeeds.
                return _synchroCommand ?? (_synchroCommand = new RelayCommand<DigitalTeachingCourseModel>(obj =>
                {
                    //调用同步
                    obj.IsPlayAnim = true;
                    HttpHelper.Post(HttpParam.GetSyncFenneViaUrl(obj.sid), (json, model) =>
                    {
                        string url = model.GetDataString();
                        Uri uri = new Uri(url);
                        // The sign is removed by its raw text, wherever it stands in the query,
                        // so an encoded sign or one that is the first parameter goes too.
                        string shareUrl = Regex.Replace(url, @"([?&])sign=[^&#]*&?", "$1").TrimEnd('&', '?');
                        HttpHelper.Post(HttpParam.AddShareUrl(shareUrl, obj.name, obj.id.ToString()), (result, response) =>
                        {
                            TipManager.Tips("同步成功");
                            obj.IsPlayAnim = false;
                            obj.have_sync = false;
                        }, err =>
                        {
                            obj.IsPlayAnim = false;
                        }, false, true);

                    }, error =>
                    {
                        obj.IsPlayAnim = false;
                    }, false, true);
                }));
            }
        }


        public RelayCommand<DigitalTeachingCourseModel> SharePreviewCommand
        {
            get
            {
                return sharePreviewCommand ?? (sharePreviewCommand = new RelayCommand<DigitalTeachingCourseModel>((book) =>
                {
                    // The previous code and link are cleared first so an old share is not shown
                    // while waiting; both are filled only when the callback supplies a non-empty
                    // URL and an image, otherwise they stay cleared.
                    CodeImage = ImageUtils.TransparentBitmapImage;
                    UrlText = string.Empty;
                    DititalCoursewareManager.ShareCourseware(book.sid, (url, image) =>
                    {
                        if (!string.IsNullOrEmpty(url) && image != null)
                        {
                            CodeImage = image;
                            UrlText = url;
                        }
                    });
                }));
            }
        }

        RelayCommand<DigitalTeachingCourseModel> _synchroCommand;
        RelayCommand<DigitalTeachingCourseModel> openClick;
        public RelayCommand<DigitalTeachingCourseModel> OpenClick
        {
            get
            {
                return openClick ?? (openClick = new RelayCommand<DigitalTeachingCourseModel>((model) =>
                {
                    // The loading flag is cleared only by the last callback passed to
                    // EditCourseware, not by the completion callback.
                    model.IsOpenCourseWareLoading = true;
                    DititalCoursewareManager.EditCourseware(model, (finish, digitalModel) =>
                                                       {
                                                           // On success the row takes the sid from the returned
                                                           // model, which the share and sync commands later
                                                           // send; a failure marks DownLoadState as 1.
                                                           if (finish)
                                                           {
                                                               model.DownLoadState = "0";
                                                               model.sid = digitalModel.sid;
                                                           }
                                                           else
                                                           {
                                                               model.DownLoadState = "1";
                                                           }
                                                       }, (progress, pro) =>
                                                       {
                                                           // pro is handled as a fraction, and the cast
                                                           // truncates, so 0.456 shows as 45.
                                                           model.DownloadCurrent = (int)(pro * 100);
                                                           model.DownloadCurrentStr = progress;
                                                       }, () =>
                                                       {
                                                           model.IsOpenCourseWareLoading = false;
                                                       });
                }));
            }
        }


        private RelayCommand<TextBox> copyCommand;
        /// <summary>
        /// 复制教材模版链接
        /// </summary>
        public RelayCommand<TextBox> CopyCommand
        {
            get
            {
                return copyCommand ?? (copyCommand = new RelayCommand<TextBox>((copy) =>
                {
                    // The copied text always comes from UrlText; the TextBox parameter only
                    // receives focus and selection so the link appears highlighted.
                    CommonUtils.SetClipboard(UrlText, 3);
                    copy.Focus();
                    copy.SelectAll();
                    TipManager.Tips("复制成功");
                }));
            }
        }

        /// <summary>
        /// Every call in these classes uses the default empty searchText.
        /// </summary>
        public void GetDigitalTeachingData(string searchText = "")
        {
            // Returns without a request while a fetch is in progress, before any subjects exist,
            // or when logged out; the loading flag set next is what makes overlapping calls stop
            // here.
            if (IsShowLodingPic || CourseData == null || CourseData.Count == 0 || !UserInfo.IfLogin) return;

            IsShowLodingPic = true;
            // The current collection is emptied at once so old rows vanish while loading; the
            // callbacks then replace it with a new collection rather than refilling it.
            DigitalTeachingData?.Clear();
            //校验用户是否具有该功能

            GetAccountPermission(success =>
              {
                  if (success)
                  {
                      try
                      {
                          // Null selections fall back to 0, and the all-terms entry (Id -1) is
                          // sent as a null volume; other volumes go as text, e.g. 上册 as 1.
                          HttpHelper.Post(HttpParam.GetDigitalTeachingAidsData(pageIndex, pageSize, SchoolDataSelected?.Id ?? 0, GradeDataSelected?.Id ?? 0, CourseDataSelected?.Id ?? 0, TeachingAidsType, VolumeSelected?.Id == -1 ? null : VolumeSelected?.Id.ToString(), searchText), (result, response) =>
                          {
                              IsShowLodingPic = false;
                              var rsp = response.GetListData<DigitalTeachingCourseModel>();
                              if (rsp != null && rsp.Count > 0)
                              {
                                  foreach (var item in rsp)
                                  {
                                      // module_id 21 and 27 gate the AI and courseware buttons,
                                      // each also requiring the matching account flag; a null
                                      // module_list turns the comparison false and hides the
                                      // button.
                                      item.IsShowAICourseButton = item.module_list?.Count(r => r.module_id == 21) > 0 && IsHaveAITeaching;
                                      item.IsShowCourseWareButton = item.module_list?.Count(r => r.module_id == 27) > 0 && IsHaveCourseTeaching;
                                      // A row without the courseware button never reports a
                                      // pending sync.
                                      item.have_sync = item.IsShowCourseWareButton ? item.have_sync : false;
                                      // E.g. grade_id 8 and volume 1 give 初二上册; an unknown grade
                                      // or an all entry contributes an empty string, so grade 0
                                      // with volume 0 gives 全一册.
                                      item.grade_volume_title = GradeConvertToString(item.grade_id) + VolumeConvertString(item.volume);

                                      item.teaching_book_Str = GetTeachingBookName(item);
                                  }
                                  DigitalTeachingData = new ObservableCollection<DigitalTeachingCourseModel>(rsp);
                              }
                              else
                              {
                                  // An empty or missing list zeroes the totals, but a paginator in
                                  // the same response still overrides them below.
                                  DigitalTeachingData = new ObservableCollection<DigitalTeachingCourseModel>();
                                  TotalCount = 0;
                                  TotalPages = 0;
                              }
                              // With rows but no paginator, TotalCount and TotalPages keep the
                              // values from the previous page.
                              if (response.paginator != null && response.paginator.Count > 0)
                              {
                                  TotalCount = Convert.ToInt32(response.paginator["total_count"]);
                                  TotalPages = Convert.ToInt32(response.paginator["total_pages"]);
                              }
                          }, err =>
                          {
                              IsShowLodingPic = false;
                              DigitalTeachingData = new ObservableCollection<DigitalTeachingCourseModel>();
                              TotalCount = 0;
                              TotalPages = 0;
                          }, false, true);
                      }
                      catch (Exception ex)
                      {
                          // The loading flag must be cleared here, since while it stays true every
                          // later call returns at the guard.
                          IsShowLodingPic = false;
                          Console.WriteLine(ex);
                      }
                  }
                  else
                  {
                      // Without permission data the list stays empty from the Clear above, and the
                      // totals keep their earlier values.
                      IsShowLodingPic = false;
                  }
              });
        }
        /// <summary>
        /// 拼接教材说明
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private string GetTeachingBookName(DigitalTeachingCourseModel model)
        {
            // E.g. subjects A and B, edition E and name N give A、B-E-N; with neither subjects nor
            // edition the result is just the name.
            StringBuilder str = new StringBuilder();
            //1.如果有学科名称
            if (model.subject_list != null && model.subject_list.Count > 0)
            {
                foreach (var item in model.subject_list)
                {
                    // The builder is empty only before the first subject, so 、 goes between
                    // subjects and never in front of them.
                    if (str.Length > 0)
                    {
                        str.Append("、");
                    }
                    str.Append(item.subject_name);
                }
                str.Append("-");
            }
            //2.如果有版本名称
            if (!string.IsNullOrEmpty(model.edition_name))
            {
                str.Append(model.edition_name);
                str.Append("-");
            }
            //3.显示教材名称
            str.Append(model.name);
            return str.ToString();
        }
        /// <summary>
        /// 左侧点击切换显示,数字教材
        /// </summary>
        /// <param name="ifRecord"></param>
        public void Show(bool ifRecord = true)
        {            
            // Loads the subject list first, which can itself start the first fetch, and then calls
            // the base Show.
            GetSubjectRefreshShow();
            base.Show(ifRecord);            
        }
        /// <summary>
        /// 校验权限，如果账号没有这个权限，直接展示空
        /// </summary>
        private void GetAccountPermission(Action<bool> success)
        {
         // Reports false when the request fails or the response has no function dictionary;
         // otherwise it copies the two flags for the current TeachingAidsType and reports true,
         // even for a type with no case, which leaves both flags unchanged.
         HttpHelper.Post(HttpParam.GetAccountPermission(), (result, response) =>
            {
                var data = response.GetData<object>() as Dictionary<string, object>;
                // A null data short-circuits the whole chain, and a missing function key yields a
                // default pair whose Value is null, so the as-cast gives null instead of throwing.
                var functions = data?.Where(r => r.Key == "function").FirstOrDefault().Value as Dictionary<string, object>;
                if (functions == null)
                {
                    success(false);
                    return;
                }
                // The virtual TeachingAidsType picks the key prefix, so each subclass reads only
                // the flags for its own kind of aid.
                switch (TeachingAidsType)
                {
                    case (int)TeachingAidsEnum.教材:
                        //数字教材
                        if (functions.TryGetValue("bookManagement_teachingAssistants", out var bookAITeaching))
                        {
                            IsHaveAITeaching = (bool)bookAITeaching;
                        }
                        if (functions.TryGetValue("bookManagement_digitalTeachingAssistant", out var bookCourseTeaching))
                        {
                            IsHaveCourseTeaching = (bool)bookCourseTeaching;
                        }
                        break;
                    case (int)TeachingAidsEnum.教辅:
                        if (functions.TryGetValue("teachingManagement_teachingAssistants", out var teachingAITeaching))
                        {
                            IsHaveAITeaching = (bool)teachingAITeaching;
                        }
                        if (functions.TryGetValue("teachingManagement_digitalTeachingAssistant", out var teachingCourseTeaching))
                        {
                            IsHaveCourseTeaching = (bool)teachingCourseTeaching;
                        }
                        break;
                    case (int)TeachingAidsEnum.套卷:
                        if (functions.TryGetValue("volumeManagement_teachingAssistants", out var volumeAITeaching))
                        {
                            IsHaveAITeaching = (bool)volumeAITeaching;
                        }
                        if (functions.TryGetValue("volumeManagement_digitalTeachingAssistant", out var volumeCourseTeaching))
                        {
                            IsHaveCourseTeaching = (bool)volumeCourseTeaching;
                        }
                        break;
                }
                success(true);
            }, fail =>
            {
                success(false);
            }, false, true);
        }
        /// <summary>
        /// 自动刷新显示
        /// </summary>
        public void GetSubjectRefreshShow()
        {
            // Queries ImPortedTextBookDbCommand only while CourseData is null or empty, so each
            // Show retries until the query returns entries and skips the query afterwards.
            if (CourseData == null || CourseData.Count == 0)
            {
                var courseSubjectList = ImPortedTextBookDbCommand.QuerySubjectData();

                if (courseSubjectList != null && courseSubjectList.Count > 0)
                {
                    if (courseSubjectList.Count == CourseData?.Count) return;
                    var newCourseData = new List<StageGradeModel>();
                    foreach (var item in courseSubjectList)
                    {
                        StageGradeModel subject = new StageGradeModel();
                        subject.Id = Convert.ToInt32(item.id);
                        subject.Name = item.name;
                        newCourseData.Add(subject);
                    }
                    //判断是否存在"全部学科"或"学科"这一项,不存在则加进去
                    if (newCourseData.Count(r => r.Name == "全部学科" || r.Name == "学科") == 0)
                    {
                        newCourseData.Insert(0, new StageGradeModel() { Id = 0, Name = "全部学科" });
                    }
                    else
                    {
                        var all = newCourseData.FirstOrDefault(r => r.Name == "全部学科" || r.Name == "学科");
                        newCourseData.Remove(all);
                        newCourseData.Insert(0, new StageGradeModel() { Id = 0, Name = "全部学科" });

                    }
                    // CourseData must be assigned before CourseDataSelected, because the fetch
                    // started by the selection returns at once while CourseData is empty.
                    CourseData = new ObservableCollection<StageGradeModel>(newCourseData);
                    CourseDataSelected = CourseData[0];
                }
            }
        }

        /// <summary>
        /// 将数字转化为汉字
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public string NumberToChinese(int number)
        {
            string result = string.Empty;
            string txt = number.ToString();
            // Names the leading digit, appends a unit chosen by the digit count, then recurses on
            // the remaining digits; e.g. 25 gives 二, then 十, then 五, making 二十五. The callers in
            // this class pass only 1 to 6, which take the single-digit path.
            switch (txt.Substring(0, 1))
            {
                case "1":
                    result = "一";
                    break;
                case "2":
                    result = "二";
                    break;
                case "3":
                    result = "三";
                    break;
                case "4":
                    result = "四";
                    break;
                case "5":
                    result = "五";
                    break;
                case "6":
                    result = "六";
                    break;
                case "7":
                    result = "七";
                    break;
                case "8":
                    result = "八";
                    break;
                case "9":
                    result = "九";
                    break;
                default:
                    result = "零";
                    break;
            }
            if (txt.Length > 1)
            {
                switch (txt.Length)
                {
                    case 2:
                    case 6:
                        result += "十";
                        break;
                    case 3:
                    case 7:
                        result += "百";
                        break;
                    case 4:
                        result += "千";
                        break;
                    case 5:
                        result += "万";
                        break;
                    default:
                        result = result ?? "";
                        break;
                }
                result = result + NumberToChinese(int.Parse(txt.Substring(1, txt.Length - 1)));
            }
            return result;
        }

        private string GradeConvertToString(int gradeId)
        {
            // The all-grades entry (Id 0) maps to an empty string just like an unknown grade, so a
            // row without a grade shows only its term.
            var model = AllGradeData.FirstOrDefault(r => r.Id == gradeId);
            if (model != null && model.Id != 0)
            {
                return model.Name;
            }
            return "";
        }

        private string VolumeConvertString(int volume)
        {
            // Volume -1 and any volume not in VolumeData give an empty string, while 0 gives 全一册.
            var model = VolumeData.FirstOrDefault(r => r.Id == volume);
            if (model != null && model.Id != -1)
            {
                return model.Name;
            }
            return "";
        }
    }
}
