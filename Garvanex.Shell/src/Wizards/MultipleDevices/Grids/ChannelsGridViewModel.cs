using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Grids
{
    /// <summary>
    /// The channels of the wizard's devices as grid rows.
    /// </summary>
    public class ChannelsGridViewModel : GridViewModel<ChannelGridItem>
    {
        public ChannelsGridViewModel(MultipleDeviceViewModel parentViewModel) : base(parentViewModel.Channels)
        {
        }
    }
}
