using Garvanex.Shell.Views.Wizards.CopyDevices.Grids;

namespace Garvanex.Shell.Views.Wizards.CopyDevices.Pages.DeviceParameters
{
    /// <summary>
    /// Connection parameters of the device copies selected in the copy-device wizard.
    /// </summary>
    public class DeviceParametersViewModel : DeviceParametersPageViewModel<DeviceGridItem>
    {
        public DeviceParametersViewModel(CopyMultipleDeviceViewModel parentViewModel)
            : base(parentViewModel.DevicesGridViewModel, parentViewModel)
        {
        }
    }
}
