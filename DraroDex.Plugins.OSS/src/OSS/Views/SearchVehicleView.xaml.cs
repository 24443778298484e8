using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// The vehicle section of the forensic filter column: a row with the on/off switch, and a
    /// popup beside it holding the section's filter.
    /// </summary>
    public partial class SearchVehicleView : FilterSectionControl
    {

        public SearchVehicleView()
        {
            InitializeComponent();

        }

        protected override Border SectionRow => BorderVehicleSearch;

        protected override Popup SectionPopup => VehiclePopup;

        protected override Border PopupMarker => BorderCommon;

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
