using System;
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    /// <summary>
    /// Background of a filter-bar button: the selected colour when the value is true (or a
    /// checked toggle button), the panel colour otherwise.
    /// </summary>
    public class FilterButtonSelectColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isSelected = value is bool flag ? flag : (value as ToggleButton)?.IsChecked == true;
            return (Brush)new BrushConverter().ConvertFrom(isSelected ? "#FF6464E6" : "#FF414040");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
