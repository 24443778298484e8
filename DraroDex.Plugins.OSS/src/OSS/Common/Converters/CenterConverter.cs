/*
 * Computes one edge coordinate of a box of the given width and height centered within a container.
 * The values are read in order as container width, container height, box width and box height. The
 * converter parameter names the edge: "top", "bottom", "left" or "right". Any other parameter
 * gives 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class CenterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            var actualWidth = System.Convert.ToDouble(values[0]);
            var actualHeight = System.Convert.ToDouble(values[1]);
            var textBlockWidth = System.Convert.ToDouble(values[2]);
            var textBlockHeight = System.Convert.ToDouble(values[3]);

            switch (System.Convert.ToString(parameter))
            {
                // For example, a container height of 100 and box height of 20 give a top of (100 -
                // 20) / 2 = 40 and a bottom of (100 + 20) / 2 = 60.
                case "top":
                    return (actualHeight - textBlockHeight) / 2;
                case "bottom":
                    return (actualHeight + textBlockHeight) / 2;
                case "left":
                    return (actualWidth - textBlockWidth) / 2;
                case "right":
                    return (actualWidth + textBlockWidth) / 2;
                default:
                    return 0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return (object[])Binding.DoNothing;
        }
    }
}
