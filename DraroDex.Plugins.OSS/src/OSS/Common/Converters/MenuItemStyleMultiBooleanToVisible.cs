/*
 * Decides whether a menu item shows from two or three bound booleans. It is Visible when the first
 * two values differ, and an optional third value of false forces Collapsed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class MenuItemStyleMultiBooleanToVisible : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If any binding has not produced a value yet, Binding.DoNothing keeps the current
            // visibility instead of computing a new one.
            if(values.Any(x=> x.Equals(DependencyProperty.UnsetValue)))
            {
                return Binding.DoNothing;
            }
            if (values != null && values.Length > 1)
            {
                if (values.Length > 2 && !System.Convert.ToBoolean(values[2])) return Visibility.Collapsed;

                if (System.Convert.ToBoolean(values[0]) & System.Convert.ToBoolean(values[1]))
                    return Visibility.Collapsed;
                if (System.Convert.ToBoolean(values[0]) & !System.Convert.ToBoolean(values[1]))
                    return Visibility.Visible;
                // (false, true) matches none of the three tests and falls through to the final
                // Visible, as does an array with fewer than two values.
                if (!System.Convert.ToBoolean(values[0]) & !System.Convert.ToBoolean(values[1]))
                    return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return (object[]) Binding.DoNothing;
        }
    }
}
