using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids
{
    /// <summary>
    /// The devices the search found, as grid rows.
    /// </summary>
    public class FoundDevicesGridViewModel : GridViewModel<DeviceGridItem>
    {
        public FoundDevicesGridViewModel(DeviceAutoDiscoveryViewModel parentViewModel) : base(parentViewModel.FoundDevices)
        {
        }
    }
}
