/*
 * Selector control that splits a bound collection into entries shown directly and an overflow
 * group offered in a dropdown, with a separate "all" radio button. Data comes in through
 * ListBoxData, whose change callback builds ListData. The chosen item goes out through
 * ListBoxDataSelected, which is written by both the list setter and the dropdown setter. Each of
 * those setters clears the other's field, so only one kind of choice stays marked. Plain
 * properties notify through the control's own PropertyChanged event, while inputs and the output
 * are dependency properties. ListBoxOpenNumber should be set before ListBoxData, because the split
 * reads it only when ListBoxData changes.
 */
namespace DalviTra
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using GalaSoft.MvvmLight.Command;

    /// <summary>
    /// 列表型下拉框
    /// </summary>
    public partial class ListBoxAndComBoxUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// 是否显示全部按钮
        /// </summary>
        private bool isShowAllSelectedButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBoxAndComBoxUserControl"/> class.
        /// </summary>
        public ListBoxAndComBoxUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 属性更改
        /// </summary>
        /// <param name="pname">属性名</param>
        public void RaisePropertyChanged(string pname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(pname));
            }
        }

        /// <summary>
        /// 属性更改事件（子元素）
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 是否显示全部按钮
        /// </summary>
        public bool IsShowAllSelectedButton
        {
            get
            {
                return this.isShowAllSelectedButton;
            }

            set
            {
                this.isShowAllSelectedButton = value;
                // The event is raised on every set, even when the value is unchanged.
                this.RaisePropertyChanged("IsShowAllSelectedButton");
            }
        }

        /// <summary>
        /// List数据集合
        /// </summary>
        private ObservableCollection<StageGradeModel> listData;

        /// <summary>
        /// Gets or sets List数据集合
        /// </summary>
        public ObservableCollection<StageGradeModel> ListData
        {
            get
            {
                return this.listData;
            }

            set
            {
                // Assigning a new collection replaces the list shown by bindings. Nothing here
                // resets the current selections.
                this.listData = value;

                // 属性更改处理
                this.RaisePropertyChanged("ListData");
            }
        }

        /// <summary>
        /// 默认列表选中项
        /// </summary>
        public int SetAllSelectedDefultValue
        {
            get { return (int)GetValue(SetAllSelectedDefultValueProperty); }
            set { SetValue(SetAllSelectedDefultValueProperty, value); }
        }

        /// <summary>
        /// 依赖属性-默认列表选中项
        /// </summary>
        public static readonly DependencyProperty SetAllSelectedDefultValueProperty =
            DependencyProperty.Register("SetAllSelectedDefultValue", typeof(int), typeof(ListBoxAndComBoxUserControl), new FrameworkPropertyMetadata(0));

        /// <summary>
        /// ListBox选中项
        /// </summary>
        private StageGradeModel listDataSelected;

        /// <summary>
        /// Gets or sets 列表选中项
        /// </summary>
        public StageGradeModel ListDataSelected
        {
            get
            {
                return this.listDataSelected;
            }

            set
            {
                this.listDataSelected = value;
                // Choosing a list entry drops any dropdown choice. Only the field is cleared here;
                // the dropdown label and the notification follow further down.
                this.childListDataSelected = null;
                if (value != null)
                {
                    //// 根据点击选中项设置ListBox中选中项
                    foreach (StageGradeModel item in this.ListData)
                    {
                        // Items are matched by Name, not by reference, so every item sharing the
                        // chosen Name is marked as selected.
                        item.ItemIsSelected = item.Name == value.Name;
                    }
                    //// 取消全部按钮选中
                    this.filterRadioButton.IsChecked = false;
                }
                else
                {
                    // With a null value and no ListData, the setter returns early. Both fields are
                    // already null, but the label reset, the notifications and the write to
                    // ListBoxDataSelected are all skipped.
                    if (this.ListData == null)
                    {
                        return;
                    }

                    //// 取消ListBox中全部选中项
                    foreach (StageGradeModel item in this.ListData)
                    {
                        item.ItemIsSelected = false;
                    }
                }

                // The dropdown label goes back to its default text. The chosen value, or null, is
                // then pushed out through ListBoxDataSelected, which calls OnSelectedDataChanged.
                this.ChildSelectedName = "更多";

                // 属性更改处理
                this.RaisePropertyChanged("ListDataSelected");

                // 属性更改处理
                this.RaisePropertyChanged("ChildListDataSelected");

                //// 得到选中值
                this.ListBoxDataSelected = value;
            }
        }

        /// <summary>
        /// 更多的选中值
        /// </summary>
        private string childSelectedName = "更多";

        /// <summary>
        /// 更多的选中值
        /// </summary>
        public string ChildSelectedName
        {
            get
            {
                return this.childSelectedName;
            }

            set
            {
                this.childSelectedName = value;
                this.RaisePropertyChanged("ChildSelectedName");
            }
        }

        /// <summary>
        /// 下拉框选中项
        /// </summary>
        private StageGradeModel childListDataSelected;

        /// <summary>
        /// Gets or sets 下拉框选中项
        /// </summary>
        public StageGradeModel ChildListDataSelected
        {
            get
            {
                return this.childListDataSelected;
            }

            set
            {
                // The label shows the chosen item's Name, or falls back to the default text when
                // the value is null.
                this.ChildSelectedName = value != null ? value.Name : "更多";
                this.childListDataSelected = value;
                // The field is cleared and the list items lose their ItemIsSelected flags, so no
                // highlight from an earlier list choice stays.
                this.listDataSelected = null;
                if (this.ListData != null)
                {
                    foreach (StageGradeModel item in this.ListData)
                    {
                        item.ItemIsSelected = false;
                    }
                }

                // 属性更改处理
                this.RaisePropertyChanged("ChildListDataSelected");

                // 属性更改处理
                this.RaisePropertyChanged("ListDataSelected");

                //// 得到选中值
                this.ListBoxDataSelected = value;
            }
        }

        /// <summary>
        /// ListBox的数据集合
        /// </summary>
        public ObservableCollection<StageGradeModel> ListBoxData
        {
            get { return (ObservableCollection<StageGradeModel>)GetValue(ListBoxDataProperty); }
            // Setting this calls OnDataChanged, which rebuilds ListData. Adding or removing items
            // in the same collection does not trigger a rebuild, since only a change of the
            // property value is watched.
            set { SetValue(ListBoxDataProperty, value); }
        }

        /// <summary>
        /// 依赖属性-ListBox的数据集合
        /// </summary>
        public static readonly DependencyProperty ListBoxDataProperty =
            DependencyProperty.Register(
                "ListBoxData",
                typeof(ObservableCollection<StageGradeModel>),
                typeof(ListBoxAndComBoxUserControl),
                new FrameworkPropertyMetadata(null, OnDataChanged));

        /// <summary>
        /// ListBox显示个数
        /// </summary>
        public int ListBoxOpenNumber
        {
            get { return (int)GetValue(ListBoxOpenNumberProperty); }
            // The default of 999 shows up to 999 entries directly. There is no change callback, so
            // changing this later leaves the current split in place.
            set { SetValue(ListBoxOpenNumberProperty, value); }
        }

        /// <summary>
        /// 依赖属性-ListBox显示
        /// </summary>
        public static readonly DependencyProperty ListBoxOpenNumberProperty =
            DependencyProperty.Register("ListBoxOpenNumber", typeof(int), typeof(ListBoxAndComBoxUserControl), new FrameworkPropertyMetadata(999));

        /// <summary>
        /// 监视绑定数据变更
        /// </summary>
        /// <param name="d">依赖属性</param>
        /// <param name="e">绑定参数</param>
        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null collection is ignored, so clearing ListBoxData keeps the previous ListData.
            if (e.NewValue != null)
            {
                ListBoxAndComBoxUserControl control = d as ListBoxAndComBoxUserControl;
                if (control != null)
                {
                    ObservableCollection<StageGradeModel> listBoxs = (ObservableCollection<StageGradeModel>)e.NewValue;
                    ObservableCollection<StageGradeModel> filterDatas = new ObservableCollection<StageGradeModel>();
                    // This placeholder has Id 0 and an empty Name and gathers the overflow items
                    // as its ChildItems.
                    StageGradeModel more = new StageGradeModel
                    {
                        Id = 0,
                        Name = "",
                        ChildItems = new ObservableCollection<StageGradeModel>()
                    };

                    foreach (StageGradeModel item in listBoxs)
                    {
                        // For example, with ListBoxOpenNumber 3 and five items, indexes 0 to 2 go
                        // into filterDatas and indexes 3 and 4 go into the placeholder. That gives
                        // four entries in all.
                        if (listBoxs.IndexOf(item) < control.ListBoxOpenNumber)
                        {
                            filterDatas.Add(item);
                        }
                        else
                        {
                            more.ChildItems.Add(item);
                        }
                    }
                    //// 加下拉框
                    if (more.ChildItems.Count > 0)
                    {
                        // The placeholder is added only when there is overflow, and always as the
                        // last entry.
                        filterDatas.Add(more);
                    }
                    // ListData is replaced before the button state is set. The "all" button is
                    // shown whenever the source has at least one item. The radio button is checked
                    // only when no entry already carries ItemIsSelected from its model.
                    control.ListData = filterDatas;

                    //// 设置是否显示全部按钮
                    control.IsShowAllSelectedButton = filterDatas.Count > 0;

                    //// 默认情况下全部按钮选中，根据ListBox中是否存在条目选中来选择
                    control.filterRadioButton.IsChecked = filterDatas.Count(t => t.ItemIsSelected) == 0;
                }
            }
        }

        /// <summary>
        /// list选中值
        /// </summary>
        public StageGradeModel ListBoxDataSelected
        {
            get { return (StageGradeModel)GetValue(ListBoxDataSelectedProperty); }
            set { SetValue(ListBoxDataSelectedProperty, value); }
        }

        /// <summary>
        /// list选中项变更
        /// </summary>
        public static readonly DependencyProperty ListBoxDataSelectedProperty =
            DependencyProperty.Register(
                "ListBoxDataSelected",
                typeof(StageGradeModel),
                typeof(ListBoxAndComBoxUserControl),
                new FrameworkPropertyMetadata(null, OnSelectedDataChanged));

        /// <summary>
        /// 监视绑定数据变更
        /// </summary>
        /// <param name="d">依赖属性</param>
        /// <param name="e">绑定参数</param>
        private static void OnSelectedDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null value is ignored. This also stops the re-entry from the ListDataSelected
            // setter, where setting ListDataSelected to null writes null back into
            // ListBoxDataSelected.
            if (e.NewValue != null)
            {
                ListBoxAndComBoxUserControl control = d as ListBoxAndComBoxUserControl;
                // With SetAllSelectedDefultValue at its default of 0, an incoming item with Id 0
                // counts as "all". Any other value unchecks the radio button.
                if (control != null)
                {
                    //// 默认选择全部的处理
                    if (control.SetAllSelectedDefultValue == 0 && ((StageGradeModel)e.NewValue).Id == 0)
                    {
                        // When ListData is set, clearing ListDataSelected writes null back into
                        // ListBoxDataSelected. The Id 0 item passed in therefore does not remain
                        // as the output value.
                        control.ListDataSelected = null;
                        control.filterRadioButton.IsChecked = true;
                    }
                    else
                    {
                        control.filterRadioButton.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// 列表变更事件
        /// </summary>
        private RelayCommand<ToggleButton> listComBoxSelectedChangeCommand;

        /// <summary>
        /// Gets 列表变更事件
        /// </summary>
        public RelayCommand<ToggleButton> ListComBoxSelectedChangeCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                return this.listComBoxSelectedChangeCommand
                       ?? (this.listComBoxSelectedChangeCommand = new RelayCommand<ToggleButton>(
                           button =>
                           {
                               // It unchecks the ToggleButton passed as the command parameter.
                               button.IsChecked = false;
                           }));
            }
        }

        /// <summary>
        /// 全部响应实践
        /// </summary>
        private RelayCommand selectedAllCommand;

        /// <summary>
        /// Gets 全部响应实践
        /// </summary>
        public RelayCommand SelectedAllCommand
        {
            get
            {
                return this.selectedAllCommand
                    ?? (this.selectedAllCommand = new RelayCommand(
                    () =>
                    {
                        // Clearing ListDataSelected unmarks every list entry, resets the dropdown
                        // label and pushes null to ListBoxDataSelected. Its callback ignores null,
                        // so it does not change the radio button.
                        this.ListDataSelected = null;
                    }));
            }
        }
    }
}
