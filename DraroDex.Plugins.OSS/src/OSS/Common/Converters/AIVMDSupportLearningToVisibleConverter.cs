/*
 * Shows an element when a bound collection of AlarmEventItem contains any alarm whose AlarmType
 * equals Constants.SystemType.OtherLabel, and collapses it otherwise, including for a null value.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Collections.ObjectModel;
using DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem;
using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class AIVMDSupportLearningToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // A non-null value of any other type fails this cast with InvalidCastException.
                if (((ObservableCollection<AlarmEventItem>)value).Any(x => x.AlarmType.Equals(Constants.SystemType.OtherLabel)))
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the source unchanged, so the converter only works one way.
            return Binding.DoNothing;
        }
    }
}
