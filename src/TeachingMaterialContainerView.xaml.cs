using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DalviTra
{
    /// <summary>
    /// TeachingMaterialContainerView.xaml 的交互逻辑
    /// </summary>
    public partial class TeachingMaterialContainerView : UserControl
    {
        /// <summary>
        /// The markup has no children; InitializeComponent must still run first.
        /// </summary>
        public TeachingMaterialContainerView()
        {
            InitializeComponent();
        }        
    }
}
