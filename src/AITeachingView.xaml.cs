/*
 * Code-behind for a user control that takes AITeachingVM.Instance as its DataContext and handles
 * two events wired in its markup. Turning the mouse wheel over a ScrollViewer shows or hides
 * TitleTextBlock. When a LoadingDialogView collapses, TeachScrollViewer returns to the top. Both
 * handlers do nothing when the sender is not of the expected type.
 */
namespace DalviTra
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DalviTra.Tools;

    /// <summary>
    /// AITeachingView.xaml 的交互逻辑
    /// </summary>
    public partial class AITeachingView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AITeachingView"/> class.
        /// </summary>
        public AITeachingView()
        {
            this.InitializeComponent();
            // The DataContext is set after InitializeComponent, so the bindings declared in markup
            // resolve against this view model once it is assigned.
            this.DataContext = AITeachingVM.Instance;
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
                // A positive Delta means the wheel turned upward. Because this is a Preview event,
                // VerticalOffset is read before the scroll happens. The title therefore reappears
                // only on an upward turn that starts at offset 0; any downward turn hides it.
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
                // This checks the dialog's own Visibility rather than e.NewValue, so the scroll
                // resets only on Collapsed and not when the dialog becomes Hidden.
                if (loadingDialog.Visibility == Visibility.Collapsed)
                {
                    //// 滚动条回顶部
                    this.TeachScrollViewer.ScrollToTop();
                }
            }
        }
    }
}
