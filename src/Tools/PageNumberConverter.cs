/*
 * A WPF converter between a zero-based page index and the one-based page number shown to the user.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalviTra.Tools
{
    /// <summary>
    /// 页码从 1 显示：PageIndex 从 0 计，显示为 PageIndex + 1，输入的页码减 1 写回
    /// </summary>
    public class PageNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws.
            return (int)value + 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int number;
            // Text that doesn't parse, and any non-string value, returns Binding.DoNothing, so the
            // source keeps its index. For example, "3" writes back 2.
            return int.TryParse(value as string, out number) ? number - 1 : Binding.DoNothing;
        }
    }
}
