/*
 * Grid of servers: the shared resource columns, then host, 150 wide, and port, 60 wide, as a plain
 * int since every server row has one.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Configuration.Servers
{
    /// <summary>
    ///     The servers of the system.
    /// </summary>
    public class ServersTableView : TableView<ServersTableItem, ServersTableViewModel>
    {
        public ServersTableView()
        {
            GridViewBinder.AddResourceColumns<ServersTableItem>()
                .AddColumn(c => c.NewTextColumn<ServersTableItem, string>(Resources.TableColumn_Host, 150, x => x.Host))
                .AddColumn(c => c.NewTextColumn<ServersTableItem, int>(Resources.TableColumn_Port, 60, x => x.Port));
        }
    }
}
