using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DalviTra
{
    /// <summary>
    /// TeachingAssistantContainerView.xaml 的交互逻辑
    /// </summary>
    public partial class TeachingAssistantContainerView : UserControl
    {
        /// <summary>
        /// The markup holds the page view, shown while its page's IfShow is true; InitializeComponent builds it.
        /// </summary>
        public TeachingAssistantContainerView()
        {
            InitializeComponent();
        }       
    }
}
