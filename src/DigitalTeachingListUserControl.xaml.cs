namespace DalviTra
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 数字化教具的UserControl
    /// </summary>
    public partial class DigitalTeachingListUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalTeachingListUserControl"/> class.
        /// </summary>
        public DigitalTeachingListUserControl()
        {
            // Builds the XAML tree, including DigitalItemsControl. This class adds no behaviour of
            // its own beyond that.
            this.InitializeComponent();
        }
    }
}
