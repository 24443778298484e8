using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Grids
{
    /// <summary>
    /// The wizard's devices as grid rows.
    /// </summary>
    public class DevicesGridViewModel : GridViewModel<DevicesValidatableGridItem>
    {
        public DevicesGridViewModel(MultipleDeviceViewModel parentViewModel) : base(parentViewModel.Devices)
        {
        }
    }
}
