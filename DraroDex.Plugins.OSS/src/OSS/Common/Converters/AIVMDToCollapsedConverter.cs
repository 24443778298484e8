/*
 * Shows an element for the Aivmd system type and also when the bound value is null; any other
 * SystemType value collapses it.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class AIVMDToCollapsedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && (Constants.SystemType)value != Constants.SystemType.Aivmd)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns Binding.DoNothing, so changes in the target are never written back to the
            // source.
            return Binding.DoNothing;
        }
    }
}
