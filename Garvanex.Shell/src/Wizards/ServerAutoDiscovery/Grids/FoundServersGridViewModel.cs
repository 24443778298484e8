using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Grids
{
    /// <summary>
    /// The servers the search found, as grid rows.
    /// </summary>
    public class FoundServersGridViewModel : GridViewModel<FoundServerGridItem>
    {
        public FoundServersGridViewModel(ServerAutoDiscoveryViewModel parentViewModel) : base(parentViewModel.FoundServers)
        {
        }
    }
}
