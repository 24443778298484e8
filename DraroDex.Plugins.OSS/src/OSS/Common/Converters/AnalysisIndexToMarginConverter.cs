/*
 * Works out the margin for an analysis tab from two bound values: the tab's integer position and a
 * string tag naming the tab's content. The static Utilities.IsShowMapInfo flag also changes the
 * result at positions 1 and 2, since the map tab may be hidden. Any combination not matched, or
 * inputs of the wrong types, give a zero margin.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class AnalysisIndexToMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be present and typed as int and string, otherwise the zero margin
            // below is returned.
            if (values != null && values.Count() > 1 && values[0] is int && values[1] is string)
            {
                var index = values[0];
                if (index is int)
                {
                    // Thickness takes left, top, right, bottom, so 2 on the right side spaces a
                    // tab from the tab after it, and 2 on the left from the tab before it.
                    switch ((int)index)
                    {
                        case 0:
                            if (values[1].ToString().Equals("MapcontainerTabTag") || values[1].ToString().Equals("DetectedInfoTabTag"))
                            {
                                return new Thickness(0, 0, 2, 0);
                            }
                            break;
                        // For example, index 1 with "DetectedInfoTabTag" and the map shown gives
                        // Thickness(2, 0, 2, 0), a gap on both sides; with the map hidden it gives
                        // only a right gap.
                        case 1:
                            if (values[1].ToString().Equals("DetectedInfoTabTag") && Utilities.IsShowMapInfo)
                            {
                                return new Thickness(2, 0, 2, 0);
                            }
                            if (values[1].ToString().Equals("DetectedInfoTabTag") && !Utilities.IsShowMapInfo)
                            {
                                return new Thickness(0, 0, 2, 0);
                            }
                            break;
                        // With the map shown, the tab at index 2 gets a left gap only; with it
                        // hidden, a detected-info tab keeps a right gap and a camera-info tab gets
                        // none.
                        case 2:
                            if (Utilities.IsShowMapInfo)
                            {
                                if (values[1].ToString().Equals("DetectedInfoTabTag") || values[1].ToString().Equals("CameraInfoTabTag"))
                                {
                                    return new Thickness(2, 0, 0, 0);
                                }
                            }
                            else
                            {
                                if (values[1].ToString().Equals("DetectedInfoTabTag"))
                                {
                                    return new Thickness(0, 0, 2, 0);
                                }
                                else if (values[1].ToString().Equals("CameraInfoTabTag"))
                                {
                                    return new Thickness(0, 0, 0, 0);
                                }
                            }
                            break;
                    }
                }
            }
            return new Thickness(0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return (object[])Binding.DoNothing;
        }
    }
}
