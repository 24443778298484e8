/*
 * Sets up the wizard grid's columns for DevicesValidatableGridItem rows: name, model title, host,
 * port, user name and channel count.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Grids
{
    /// <summary>
    /// Grid of the devices the wizard adds.
    /// </summary>
    public class DevicesGridView : WizardGridView
    {
        public DevicesGridView()
        {
            // Widths are 150 for name and model, 120 for host, 100 for user name and 60 for port
            // and channel count. Each column reads one item property.
            GridViewBinder
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_DeviceNameColumn, 150, (DevicesValidatableGridItem x) => x.DeviceName))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_ModelColumn, 150, (DevicesValidatableGridItem x) => x.ModelDisplayTitle))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_HostColumn, 120, (DevicesValidatableGridItem x) => x.Host))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_PortColumn, 60, (DevicesValidatableGridItem x) => x.Port))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_UsernameColumn, 100, (DevicesValidatableGridItem x) => x.Username))
                .AddColumn(c => c.NewColumn(Resources.MultipleDeviceView_ChannelCountColumn, 60, (DevicesValidatableGridItem x) => x.ChannelCount));
        }
    }
}
