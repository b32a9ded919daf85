/*
 * A one-way WPF converter that collapses an element when the bound value is null or an empty
 * string, and shows it otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalviTra.Tools
{
    /// <summary>
    /// 空值或空串为 Collapsed，其余为 Visible
    /// </summary>
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A whitespace string, 0 or any other non-string value still gives Visible.
            return value == null || (value as string) == string.Empty ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
