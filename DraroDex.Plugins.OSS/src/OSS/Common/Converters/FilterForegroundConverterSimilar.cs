/*
 * Chooses a text brush for a filter item from two bound booleans: the first means
 * hovered-or-checked and the second means hovered. Each call parses a new brush from a hex colour
 * string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;


namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class FilterForegroundConverterSimilar : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToBoolean reads a null entry as false and throws on a value it cannot read
            // as a boolean, so both bindings must give bool-compatible values.
            var isHoverOrIsChecked = System.Convert.ToBoolean(values[0]);
            var isHovered = System.Convert.ToBoolean(values[1]);

            if (isHovered && !isHoverOrIsChecked)
            {
                return (Brush)new BrushConverter().ConvertFrom("#7e7e7e");
            }
            else if (!isHovered && !isHoverOrIsChecked)
            {
                return (Brush)new BrushConverter().ConvertFrom("#e5e5e5");
            }
            else if (isHoverOrIsChecked)
            {
                return (Brush)new BrushConverter().ConvertFrom("#000000");
            }

            return (Brush)new BrushConverter().ConvertFrom("#7e7e7e");
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return (object[])Binding.DoNothing;
        }
    }
}
