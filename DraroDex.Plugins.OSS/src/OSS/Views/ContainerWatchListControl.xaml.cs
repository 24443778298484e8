/*
 * Builds the container watchlist tab on a MatchingListWatchlistViewModel for the "container"
 * section, which shares the caller's camera search model and reads through ReadContainer.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>The container watchlist tab of the watchlist setup (MatchingListWatchlistViewModel).</summary>
    public partial class ContainerWatchListControl : UserControl
    {
        public ContainerWatchListControl(CameraSearchViewModel cameraSearchModel)
        {
            InitializeComponent();
            var viewModel = new MatchingListWatchlistViewModel("container", cameraSearchModel, MatchingListWatchlistViewModel.ReadContainer);
            DataContext = viewModel;
            // WPF can raise Loaded more than once, for example when the tab is shown again, so the
            // list is read again each time.
            Loaded += async (sender, e) => await viewModel.Refresh();
        }
    }
}
