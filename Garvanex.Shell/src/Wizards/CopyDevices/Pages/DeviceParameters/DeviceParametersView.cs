using Garvanex.Shell.Views.Wizards.CopyDevices.Grids;

namespace Garvanex.Shell.Views.Wizards.CopyDevices.Pages.DeviceParameters
{
    /// <summary>
    /// Page view of <see cref="DeviceParametersViewModel"/>.
    /// </summary>
    public class DeviceParametersView : DeviceParametersPageView<DeviceGridItem>
    {
    }
}
