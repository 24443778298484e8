/*
 * Picks a tab item's margin from an integer flag in values[0] and a tab tag string in values[1].
 * Flag 0 gives the live-event and connection tabs a right margin of 4. Flag 1 gives the past-event
 * and user-management tabs a left margin of 4. Every other combination, including fewer than two
 * values or values of the wrong types, gets a zero margin.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class TabItemSelectedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            // Both type checks must pass before any indexing, so a binding that has not resolved
            // yet simply gets the zero margin.
            if (values != null && values.Count() > 1 && values[0] is int && values[1] is string)
            {
                var flag = values[0];
                if (flag is int)
                {
                    switch ((int)flag)
                    {
                        case 0:
                            // Tags are compared as exact, case-sensitive strings.
                            if (values[1].ToString().Equals("LiveEventTabTag") || values[1].ToString().Equals("ConnectionTabTag"))
                            {
                                return new Thickness(0, 0, 4, 0);
                            }
                            break;
                        case 1:
                            if (values[1].ToString().Equals("PastEventTabTag") || values[1].ToString().Equals("UserManagementTabTag"))
                            {
                                return new Thickness(4, 0, 0, 0);
                            }
                            break;
                    }
                }
            }


            // Also reached by a flag other than 0 or 1, or a tag that does not match its flag's
            // pair.
            return new Thickness(0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; converting back throws.
            throw new NotImplementedException();
        }
    }
}
