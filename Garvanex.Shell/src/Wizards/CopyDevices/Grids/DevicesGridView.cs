/*
 * Lays out the grid of the copy wizard's device copies, with one column each for name, host, port,
 * username and channel count, read from DeviceGridItem rows.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.CopyDevices.Grids
{
    /// <summary>
    /// Grid of the device copies the wizard adds.
    /// </summary>
    public class DevicesGridView : WizardGridView
    {
        public DevicesGridView()
        {
            // Unlike the resource tables, this grid has no icon, id or title columns; the name
            // column comes first and is 150 wide.
            GridViewBinder
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_DeviceNameColumn, 150, (DeviceGridItem x) => x.DeviceName))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_HostColumn, 120, (DeviceGridItem x) => x.Host))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_PortColumn, 60, (DeviceGridItem x) => x.Port))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_UsernameColumn, 100, (DeviceGridItem x) => x.Username))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_ChannelCountColumn, 60, (DeviceGridItem x) => x.ChannelCount));
        }
    }
}
