using Garvanex.Shell.Properties;
using Garvanex.Controls.Grids.Helpers;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    /// <summary>
    /// Channels page of the device dialog: the device's channels (or, for a new device, the
    /// channels it will be created with) by number, title and state.
    /// </summary>
    public class DeviceChannelsPageView : ListDetailPageView<DeviceChannelsPageViewModel>
    {
        public DeviceChannelsPageView()
            : base("DeviceChannelsPageView", b => b
                    .AddColumn(c => c.NewColumn<DeviceChannelsListItem, int>(Resources.DeviceChannelsPageView_NumberColumn, 60, x => x.Number))
                    .AddColumn(c => c.NewColumn<DeviceChannelsListItem, string>(Resources.DeviceChannelsPageView_TitleColumn, 250, x => x.Title))
                    .AddColumn(c => c.NewColumn<DeviceChannelsListItem, bool>(Resources.DeviceChannelsPageView_EnabledColumn, 80, x => x.Enabled)),
                x => x.Items)
        {
        }
    }
}
