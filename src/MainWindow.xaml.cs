namespace DalviTra
{
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 主窗口：每个 "IHomeTabItem" 导出一个标签
    /// </summary>
    public partial class MainWindow : Window
    {
        private static readonly Dictionary<HomeTabType, string> TabNames = new Dictionary<HomeTabType, string>
        {
            { HomeTabType.TeachingMaterial, "数字教材" },
            { HomeTabType.TeachingAssistant, "数字教辅" },
            { HomeTabType.TeachingRollUp, "套卷" },
            { HomeTabType.TeachingAITeaching, "AI课程" },
        };

        /// <summary>
        /// 首页标签
        /// </summary>
        [ImportMany("IHomeTabItem")]
        public IEnumerable<IHomeTabItem> TabItems { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();
            new CompositionContainer(new AssemblyCatalog(typeof(MainWindow).Assembly)).ComposeParts(this);
            foreach (var item in TabItems.OrderBy(t => t.TabType))
            {
                this.HomeTabControl.Items.Add(new TabItem { Header = TabNames[item.TabType], Content = item.TabView, Tag = item });
            }
            this.HomeTabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// 切换标签：离开的隐藏，显示的刷新
        /// </summary>
        private void HomeTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source != this.HomeTabControl) return;
            foreach (TabItem left in e.RemovedItems)
            {
                var item = (IHomeTabItem)left.Tag;
                item.IsShowing = false;
                item.RefreshHide();
            }
            foreach (TabItem shown in e.AddedItems)
            {
                var item = (IHomeTabItem)shown.Tag;
                item.IsShowing = true;
                item.RefreshShow();
            }
        }
    }
}
