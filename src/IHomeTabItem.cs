using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 首页标签，以 "IHomeTabItem" 契约导出
    /// </summary>
    public interface IHomeTabItem
    {
        HomeTabType TabType { get; }

        UserControl TabView { get; }

        bool IsShowing { get; set; }

        void RefreshShow();

        void RefreshHide();

        UserControl GetSubView(string viewName);
    }
}
