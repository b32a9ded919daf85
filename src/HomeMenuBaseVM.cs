using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalviTra
{
    /// <summary>
    /// 首页菜单基类: a container (one per home tab) holds its pages; a page shows, hides and
    /// receives the messages it registered.
    /// </summary>
    public class HomeMenuBaseVM : ViewModelBase
    {
        private readonly List<HomeMenuBaseVM> subMenus = new List<HomeMenuBaseVM>();
        private HomeMenuBaseVM parentMenu;
        private bool ifShow;
        private bool isPageChecked;

        /// <summary>
        /// 所属容器; setting it registers this page with the container.
        /// </summary>
        public HomeMenuBaseVM ParentMenu
        {
            get { return parentMenu; }
            set
            {
                parentMenu = value;
                if (value != null && !value.subMenus.Contains(this))
                {
                    value.subMenus.Add(this);
                }
            }
        }

        /// <summary>
        /// 所属首页标签
        /// </summary>
        public HomeTabType TabType { get; set; }

        /// <summary>
        /// 菜单是否已建立
        /// </summary>
        public bool IsInitAction { get; private set; }

        /// <summary>
        /// 容器的菜单: the registered pages
        /// </summary>
        public ObservableCollection<HomeMenuBaseVM> MenuList { get; private set; }

        /// <summary>
        /// 最近一次记录显示的页面
        /// </summary>
        public HomeMenuBaseVM CurrentMenu { get; private set; }

        /// <summary>
        /// 页面是否显示
        /// </summary>
        public bool IfShow
        {
            get { return ifShow; }
            set { Set(ref ifShow, value); }
        }

        /// <summary>
        /// 菜单项是否选中
        /// </summary>
        public bool IsPageChecked
        {
            get { return isPageChecked; }
            set { Set(ref isPageChecked, value); }
        }

        /// <summary>
        /// 建立容器菜单（只建一次）
        /// </summary>
        public void InitActionMenu()
        {
            if (IsInitAction) return;
            MenuList = new ObservableCollection<HomeMenuBaseVM>(subMenus);
            IsInitAction = true;
        }

        /// <summary>
        /// 标记本页为选中的菜单项
        /// </summary>
        public void SetPageCheck()
        {
            foreach (var page in Siblings())
            {
                page.IsPageChecked = page == this;
            }
        }

        /// <summary>
        /// 显示本页，隐藏同级页面
        /// </summary>
        /// <param name="ifRecord">是否记录为容器的当前页</param>
        public void Show(bool ifRecord)
        {
            foreach (var page in Siblings())
            {
                if (page != this) page.IfShow = false;
            }
            if (ifRecord && parentMenu != null)
            {
                parentMenu.CurrentMenu = this;
            }
            IfShow = true;
        }

        /// <summary>
        /// 隐藏容器的所有页面
        /// </summary>
        public void HideAll()
        {
            foreach (var page in subMenus)
            {
                page.IfShow = false;
            }
        }

        /// <summary>
        /// 注册要接收的消息
        /// </summary>
        /// <param name="msgIds">消息编号</param>
        protected void Register(List<object> msgIds)
        {
            Messenger.Default.Register<MsgBase>(this, msg =>
            {
                if (msgIds.Contains(msg.msgId))
                {
                    ProcessEvent(msg);
                }
            }, true); // pages live as long as the program
        }

        /// <summary>
        /// 处理已注册的消息
        /// </summary>
        public virtual void ProcessEvent(MsgBase msg)
        {
        }

        private IEnumerable<HomeMenuBaseVM> Siblings()
        {
            return parentMenu != null ? parentMenu.subMenus : new List<HomeMenuBaseVM> { this };
        }
    }
}
