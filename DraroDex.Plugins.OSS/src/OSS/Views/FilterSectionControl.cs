using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// A section of the forensic filter column (people, vehicle, face, licence plate): a row with
    /// the on/off switch, and a popup beside it holding the section's filter, opened by the row's
    /// button and closed by its own button or Escape.
    /// </summary>
    public abstract class FilterSectionControl : UserControl
    {
        /// <summary>The row in the filter column the popup sits beside.</summary>
        protected abstract Border SectionRow { get; }

        protected abstract Popup SectionPopup { get; }

        /// <summary>The popup's marker border, kept level with the row.</summary>
        protected abstract Border PopupMarker { get; }

        protected virtual double PopupHeight()
        {
            return 500;
        }

        /// <summary>Places the popup beside the row (also called while the filter column scrolls).</summary>
        public void DrawingRectangleBorder()
        {
            FilterPopupPlacement.Place(SectionRow, SectionPopup, PopupMarker, PopupHeight());
        }

        protected void OpenPopupButton_Click(object sender, RoutedEventArgs e)
        {
            DrawingRectangleBorder();
            SectionPopup.IsOpen = true;
        }

        protected void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            SectionPopup.IsOpen = false;
        }

        protected void Popup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                SectionPopup.IsOpen = false;
            }
        }
    }
}
