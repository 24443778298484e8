using Garvanex.Shell.Views.Wizards.MultipleDevices.Grids;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.DeviceParameters
{
    /// <summary>
    /// Page view of <see cref="DeviceParametersViewModel"/>.
    /// </summary>
    public class DeviceParametersView : DeviceParametersPageView<DevicesValidatableGridItem>
    {
    }
}
