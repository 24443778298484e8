using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DraroDex.Plugins.OSS.Models.Class;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Places a filter section's popup beside its row in the filter column, as the container
    /// filter places its own: centred on the row's lower edge, kept on the screen, and with the
    /// popup's marker border level with the row.
    /// </summary>
    public static class FilterPopupPlacement
    {
        public static void Place(Border row, Popup popup, Border marker, double popupHeight)
        {
            popup.Height = popupHeight;
            popup.Placement = PlacementMode.AbsolutePoint;
            Place(row, popup, marker);
        }

        /// <summary>
        /// Places the popup at the height it already has (its XAML sets it and the absolute
        /// placement), after bringing the row's layout up to date.
        /// </summary>
        public static void Place(FrameworkElement row, Popup popup, FrameworkElement marker)
        {
            row.InvalidateMeasure();
            row.InvalidateArrange();
            row.InvalidateVisual();
            row.UpdateLayout();
            double popupHeight = popup.Height;
            var screens = new List<CustomScreen>();
            CustomScreen screen = Utilities.GetCurrenScreen(ref screens);
            Rect rowPosition = Utilities.GetAbsolutePlacement(row, true);
            double top = rowPosition.Top + row.MinHeight - (popupHeight * 0.5);
            if (top < 0 && (screens.Count == 1 || screen.Primary))
            {
                top = 0;
            }
            double screenHeight = screen.RealResolution.Height / screen.DpiScale.DpiScaleY;
            if (screenHeight < top + popupHeight)
            {
                top = screenHeight - popupHeight;
            }
            popup.VerticalOffset = top;
            popup.HorizontalOffset = rowPosition.Right - 1;
            const int gap = 2;
            marker.Margin = new Thickness(0, rowPosition.Top - top + gap, 0, 0);
            marker.Height = System.Math.Max(rowPosition.Height - gap * 2, 0);
        }
    }
}
