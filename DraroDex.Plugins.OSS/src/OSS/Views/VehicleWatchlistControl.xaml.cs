using DraroDex.Plugins.OSS.ViewModels;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>The vehicle watchlist tab of the watchlist setup (MatchingListWatchlistViewModel).</summary>
    public partial class VehicleWatchlistControl : UserControl
    {
        public VehicleWatchlistControl(CameraSearchViewModel cameraSearchModel)
        {
            InitializeComponent();
            var viewModel = new MatchingListWatchlistViewModel("vehicle", cameraSearchModel, MatchingListWatchlistViewModel.ReadVehicle);
            DataContext = viewModel;
            Loaded += async (sender, e) => await viewModel.Refresh();
        }
    }
}
