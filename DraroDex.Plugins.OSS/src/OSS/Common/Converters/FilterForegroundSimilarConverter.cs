/*
 * Uses the same brush mapping as the other hover/checked multi-value converter: values[0] is
 * hovered-or-checked, values[1] is hovered, and each call parses a new brush from hex.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class FilterForegroundSimilarConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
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
            else 
            {
                return (Brush)new BrushConverter().ConvertFrom("#000000");
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return new object[] { };
        }
    }
}
