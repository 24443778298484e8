/*
 * Lays out the grid of devices found by auto-discovery, with columns for selection, title, model,
 * host, server and selected-channel count, bound to the FoundDevicesGridViewModel passed in.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids
{
    /// <summary>
    /// Grid of the found devices; the first column picks the devices to add.
    /// </summary>
    public class FoundDevicesGridView : WizardGridView
    {
        public FoundDevicesGridView(FoundDevicesGridViewModel viewModel)
        {
            // The grid is made editable so that cells, such as those of the selection column, can
            // be changed in place.
            GridView.OptionsBehavior.Editable = true;
            // The last column counts only the selected channels of each device, not all of its
            // channels.
            GridViewBinder
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_SelectedColumn, 40, (DeviceGridItem x) => x.IsSelected))
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_TitleColumn, 180, (DeviceGridItem x) => x.DeviceTitle))
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_ModelColumn, 150, (DeviceGridItem x) => x.ModelDisplayTitle))
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_HostColumn, 120, (DeviceGridItem x) => x.Host))
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_ServerColumn, 120, (DeviceGridItem x) => x.ServerName))
                .AddColumn(c => c.NewColumn(Resources.DeviceAutoDiscoveryView_ChannelsColumn, 60, (DeviceGridItem x) => x.SelectedChannelsCount));
            ViewModel = viewModel;
        }
    }
}
