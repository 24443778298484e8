using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// The licence-plate section of the forensic filter column: a row with the on/off switch, and a
    /// popup beside it holding the section's filter.
    /// </summary>
    public partial class SearchLPRControl : UserControl
    {

        public SearchLPRControl()
        {
            InitializeComponent();

        }

        /// <summary>Places the popup beside the row (also called while the filter column scrolls).</summary>
        public void DrawingRectangleBorder()
        {
            FilterPopupPlacement.Place(BorderLPRSearch, LPRFilterPopup, BorderCommon, 500);
        }

        private void OpenPopupButton_Click(object sender, RoutedEventArgs e)
        {
            DrawingRectangleBorder();
            LPRFilterPopup.IsOpen = true;
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            LPRFilterPopup.IsOpen = false;
        }

        private void Popup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                LPRFilterPopup.IsOpen = false;
            }
        }

    }
}
