/*
 * Maps a tab header's title text to a horizontal alignment for that header. The "People
 * watchlists" title goes right. The face and vehicle watchlist, LPR, OCR and container titles go
 * center. Anything else, including non-string values, falls back to left. The OCR title is looked
 * up on every call, so a change of current user is picked up the next time the binding converts.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Properties;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DraroDex.Plugins.OSS.Common.Converters
{
    public class HeaderTabToHorizontalAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                // The OCR tab's title can be renamed per user, so it comes from the signed-in user
                // when one exists and from the resource string otherwise.
                string sOCRTabName = string.Empty;
                if (DraroDexFactory.CurrentUser != null)
                {
                    sOCRTabName = DraroDexFactory.CurrentUser.OCRFilterDisplayName;
                }
                else
                {
                    sOCRTabName = Resources.OCRTitle;
                }
                // The people-watchlists title is tested first, so it gets Right even if some other
                // title string happened to equal it.
                if (System.Convert.ToString(value) == Resources.PeopleWatchlistsTabTitle)
                {
                    return HorizontalAlignment.Right;
                }
                else if (System.Convert.ToString(value) == Resources.FaceWatchlistsTabTitle || System.Convert.ToString(value) == Resources.VehicleWatchlistsTabTitle
                    || System.Convert.ToString(value) == Resources.LPRTitle || System.Convert.ToString(value) == sOCRTabName || System.Convert.ToString(value) == Resources.ContainerTitle)
                {
                    return HorizontalAlignment.Center;
                }
            }
            // Non-string values, and strings matching no known title, end here.
            return HorizontalAlignment.Left;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way conversion only; a TwoWay binding that pushes back will throw.
            throw new NotImplementedException();
        }
    }
}
