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
        /// The markup has no children; InitializeComponent must still run.
        /// </summary>
        public TeachingAssistantContainerView()
        {
            InitializeComponent();
        }       
    }
}
