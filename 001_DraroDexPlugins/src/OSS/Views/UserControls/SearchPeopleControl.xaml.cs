using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// The people section of the forensic filter column: a row with the on/off switch, and a
    /// popup beside it holding the section's filter.
    /// </summary>
    public partial class SearchPeopleControl : UserControl
    {
        public delegate void OnHandleGetRenderPositionScreenEventHandler(ref Rect rect);

        /// <summary>Asks the screen for the result area, whose height the popup takes.</summary>
        public event OnHandleGetRenderPositionScreenEventHandler OnHandleGetRenderPositionScreen;

        public SearchPeopleControl()
        {
            InitializeComponent();

        }

        /// <summary>Places the popup beside the row (also called while the filter column scrolls).</summary>
        public void DrawingRectangleBorder()
        {
            FilterPopupPlacement.Place(BorderPeopleSearch, PeoplePopup, BorderCommon, PopupHeight());
        }

        private void OpenPopupButton_Click(object sender, RoutedEventArgs e)
        {
            DrawingRectangleBorder();
            PeoplePopup.IsOpen = true;
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            PeoplePopup.IsOpen = false;
        }

        private void Popup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                PeoplePopup.IsOpen = false;
            }
        }

        private double PopupHeight()
        {
            var area = Rect.Empty;
            OnHandleGetRenderPositionScreen?.Invoke(ref area);
            return area.IsEmpty || area.Height < 300 ? 500 : area.Height;
        }

    }
}
