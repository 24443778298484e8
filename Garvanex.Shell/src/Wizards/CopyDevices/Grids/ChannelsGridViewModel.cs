using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.CopyDevices.Grids
{
    /// <summary>
    /// The channels of the wizard's device copies as grid rows.
    /// </summary>
    public class ChannelsGridViewModel : GridViewModel<ChannelGridItem>
    {
        public ChannelsGridViewModel(CopyMultipleDeviceViewModel parentViewModel) : base(parentViewModel.ChannelGridItems)
        {
        }
    }
}
