using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.CopyDevices.Grids
{
    /// <summary>
    /// The wizard's device copies as grid rows.
    /// </summary>
    public class DevicesGridViewModel : GridViewModel<DeviceGridItem>
    {
        public DevicesGridViewModel(CopyMultipleDeviceViewModel parentViewModel) : base(parentViewModel.DeviceGridItems)
        {
        }
    }
}
