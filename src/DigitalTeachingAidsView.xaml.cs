/*
 * Code-behind for a list view that sets no DataContext of its own and handles two events wired in
 * markup. Turning the mouse wheel over a ScrollViewer shows TitleTextBlock only when scrolling up
 * from the very top. Collapsing a LoadingDialogView scrolls TeachScrollViewer back to the top.
 */
namespace DalviTra
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// 数字化教具列表界面 DigitalTeachingAidsView.xaml 的交互逻辑
    /// </summary>
    public partial class DigitalTeachingAidsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalTeachingAidsView"/> class.
        /// </summary>
        public DigitalTeachingAidsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 控制标题的显示隐藏
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">事件对象</param>
        private void UIElement_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer view = sender as ScrollViewer;
            if (view != null)
            {
                // The preview handler runs before the scroll takes effect, so VerticalOffset is
                // still the old position. An upward turn that starts at offset 0 shows the title;
                // any other turn hides it.
                if (e.Delta > 0)
                {
                    if (view.VerticalOffset > 0)
                    {
                        //// 滚动条向上滑动,判断是否到达滑动最顶端
                        this.TitleTextBlock.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.TitleTextBlock.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    this.TitleTextBlock.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 当界面可见性控制时触发
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void UIElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LoadingDialogView loadingDialog = sender as LoadingDialogView;
            if (loadingDialog != null)
            {
                // Only Collapsed triggers the reset; a dialog that becomes Hidden leaves the
                // scroll position unchanged.
                if (loadingDialog.Visibility == Visibility.Collapsed)
                {
                    //// 滚动条回顶部
                    this.TeachScrollViewer.ScrollToTop();
                }
            }
        }
    }
}
