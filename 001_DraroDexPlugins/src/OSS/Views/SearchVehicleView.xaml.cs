using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// The vehicle section of the forensic filter column: a row with the on/off switch, and a
    /// popup beside it holding the section's filter.
    /// </summary>
    public partial class SearchVehicleView : UserControl
    {

        public SearchVehicleView()
        {
            InitializeComponent();

        }

        /// <summary>Places the popup beside the row (also called while the filter column scrolls).</summary>
        public void DrawingRectangleBorder()
        {
            FilterPopupPlacement.Place(BorderVehicleSearch, VehiclePopup, BorderCommon, 500);
        }

        private void OpenPopupButton_Click(object sender, RoutedEventArgs e)
        {
            DrawingRectangleBorder();
            VehiclePopup.IsOpen = true;
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            VehiclePopup.IsOpen = false;
        }

        private void Popup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                VehiclePopup.IsOpen = false;
            }
        }

        /// <summary>The tab chosen (0 filter, 1 free text) is the vehicle model's search mode.</summary>
        private void VehicleTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source == VehicleTabs && DataContext is VehicleSearchViewModel model)
            {
                model.SelectedTab = (DraroDex.Plugins.OSS.Common.Constants.SelectedTabVehicleSearch)VehicleTabs.SelectedIndex;
            }
        }

    }
}
