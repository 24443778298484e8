/*
 * Keeps 35 units of a bound width in reserve: a value above 35 is reduced by 35, so 120 gives 85,
 * while null or any value up to 35 gives 35.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class ActualWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is parsed from its string form with the current culture, so non-numeric
            // text throws FormatException; a subtracted result is a decimal, and the fallback 35
            // is an int.
            if(value != null && decimal.Parse(value.ToString()) > 35)
            {
                return decimal.Parse(value.ToString()) - 35;
            }
            return 35;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
