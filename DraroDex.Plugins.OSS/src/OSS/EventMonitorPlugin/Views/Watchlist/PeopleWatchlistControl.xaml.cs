/*
 * Binds the people tab to a new view model built with the "people" key, the shared camera search
 * model and ReadPeople, and refreshes that model each time the control is loaded.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.Views
{
    /// <summary>The people watchlist tab of the watchlist setup (MatchingListWatchlistViewModel).</summary>
    public partial class PeopleWatchlistControl : UserControl
    {
        public PeopleWatchlistControl(CameraSearchViewModel cameraSearchModel)
        {
            InitializeComponent();
            var viewModel = new MatchingListWatchlistViewModel("people", cameraSearchModel, MatchingListWatchlistViewModel.ReadPeople);
            DataContext = viewModel;
            Loaded += async (sender, e) => await viewModel.Refresh();
        }
    }
}
