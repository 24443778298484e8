/*
 * Grid of devices: the shared resource columns, then host, 150 wide, and a nullable port, 60 wide.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Configuration.Devices
{
    /// <summary>
    ///     The devices and device groups of the system.
    /// </summary>
    public class DevicesTableView : TableView<DevicesTableItem, DevicesTableViewModel>
    {
        public DevicesTableView()
        {
            GridViewBinder.AddResourceColumns<DevicesTableItem>()
                .AddColumn(c => c.NewTextColumn<DevicesTableItem, string>(Resources.TableColumn_Host, 150, x => x.Host))
                .AddColumn(c => c.NewTextColumn<DevicesTableItem, int?>(Resources.TableColumn_Port, 60, x => x.Port));
        }
    }
}
