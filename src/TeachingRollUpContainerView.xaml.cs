using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DalviTra
{
    /// <summary>
    /// TeachingRollUpContainerView.xaml 的交互逻辑
    /// </summary>
    public partial class TeachingRollUpContainerView : UserControl
    {
        /// <summary>
        /// The markup has no children; InitializeComponent must still run.
        /// </summary>
        public TeachingRollUpContainerView()
        {
            InitializeComponent();
        }       
    }
}
