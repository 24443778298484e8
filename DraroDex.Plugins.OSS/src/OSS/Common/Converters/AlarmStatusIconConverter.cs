/*
 * Chooses a pack URI string for an alarm status icon by comparing the bound value's text with the
 * localized status names in the resources. The text must match one of these names exactly for its
 * icon to be picked. A null value, or text matching none of the three names, gets the "new" icon,
 * so an unknown status looks like a new alarm.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DraroDex.Plugins.OSS.Properties;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class AlarmStatusIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var newImage = "pack://application:,,,/DraroDex.Plugins.OSS;component/Resources/ic_status_new.png";

            if (value == null)
            {
                return newImage;
            }

            if (value.ToString() == Resources.AlarmStatusNew)
            {
                return "pack://application:,,,/DraroDex.Plugins.OSS;component/Resources/ic_status_new.png";
            }
            else if (value.ToString() == Resources.Viewed)
            {
                return "pack://application:,,,/DraroDex.Plugins.OSS;component/Resources/ic_status_viewed.png";
            }
            else if (value.ToString() == Resources.Dismissed)
            {
                return "pack://application:,,,/DraroDex.Plugins.OSS;component/Resources/ic_status_dismissed.png";
            }

            return newImage;
        }

        /// <summary>
        /// Only one-way use is supported, so the source value is left unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
