/*
 * Grid of channels: the shared resource columns, then the device, host and port columns.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Configuration.Channels
{
    /// <summary>
    ///     The channels and channel groups of the system.
    /// </summary>
    public class ChannelsTableView : TableView<ChannelsTableItem, ChannelsTableViewModel>
    {
        public ChannelsTableView()
        {
            // The device column holds a nullable device id that FormatAsHtmlResource renders as a
            // resource. Port is nullable too, so rows without a device or port carry null.
            GridViewBinder.AddResourceColumns<ChannelsTableItem>()
                .AddColumn(c => c.NewTextColumn<ChannelsTableItem, int?>(Resources.TableColumn_Device, 150, x => x.DeviceId).FormatAsHtmlResource())
                .AddColumn(c => c.NewTextColumn<ChannelsTableItem, string>(Resources.TableColumn_Host, 150, x => x.Host))
                .AddColumn(c => c.NewTextColumn<ChannelsTableItem, int?>(Resources.TableColumn_Port, 60, x => x.Port));
        }
    }
}
