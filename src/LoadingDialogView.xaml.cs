namespace DalviTra
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 加载中遮罩
    /// </summary>
    public partial class LoadingDialogView : UserControl
    {
        /// <summary>
        /// 依赖属性-提示文字
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(LoadingDialogView), new FrameworkPropertyMetadata("加载中..."));

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadingDialogView"/> class.
        /// </summary>
        public LoadingDialogView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 提示文字
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
