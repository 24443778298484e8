using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids
{
    /// <summary>
    /// The channels of the found devices, as grid rows.
    /// </summary>
    public class ChannelsGridViewModel : GridViewModel<ChannelsGridItem>
    {
        public ChannelsGridViewModel(DeviceAutoDiscoveryViewModel parentViewModel) : base(parentViewModel.FoundChannels)
        {
        }
    }
}
