using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DalviTra
{
    /// <summary>
    /// TeachingAITeachingContainerView.xaml 的交互逻辑
    /// </summary>
    public partial class TeachingAITeachingContainerView : UserControl
    {
        /// <summary>
        /// The markup holds the page view, shown while its page's IfShow is true; InitializeComponent builds it.
        /// </summary>
        public TeachingAITeachingContainerView()
        {
            InitializeComponent();
        }
    }
}
