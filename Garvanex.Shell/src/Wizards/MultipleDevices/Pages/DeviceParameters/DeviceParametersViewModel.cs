using Garvanex.Shell.Views.Wizards.MultipleDevices.Grids;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.DeviceParameters
{
    /// <summary>
    /// Connection parameters of the devices selected in the multiple-device wizard.
    /// </summary>
    public class DeviceParametersViewModel : DeviceParametersPageViewModel<DevicesValidatableGridItem>
    {
        public DeviceParametersViewModel(MultipleDeviceViewModel parentViewModel)
            : base(parentViewModel.DevicesGridViewModel, parentViewModel)
        {
        }
    }
}
