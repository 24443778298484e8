/*
 * Shows mail servers in a grid. Each server becomes a row that holds its host, port and sender.
 * The view lays out the shared resource columns and then one column for each of those three
 * values. The view is paired with MailServersTableViewModel through its type arguments.
 */
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.EventsActions.MailServers
{
    /// <summary>
    /// Grid row for one mail server: where it is reached and whom its mails come from.
    /// </summary>
    public class MailServersTableItem : ResourceTableItem
    {
        /// <summary>
        /// The properties are get-only and are set once here, so a row does not follow later
        /// changes made to the server object.
        /// </summary>
        public MailServersTableItem(MailServer mailServer) : base(mailServer)
        {
            Host = mailServer.Host;
            Port = mailServer.Port;
            Sender = mailServer.Sender;
        }

        public string Host { get; }

        public int Port { get; }

        public string Sender { get; }
    }

    public class MailServersTableView : TableView<MailServersTableItem, MailServersTableViewModel>
    {
        public MailServersTableView()
        {
            // These columns come after the icon, id and title columns from AddResourceColumns, at
            // widths 180 for host, 80 for port and 200 for sender.
            GridViewBinder.AddResourceColumns<MailServersTableItem>()
                .AddColumn(c => c.NewTextColumn<MailServersTableItem, string>(Resources.TableColumn_Host, 180, x => x.Host))
                .AddColumn(c => c.NewTextColumn<MailServersTableItem, int>(Resources.TableColumn_Port, 80, x => x.Port))
                .AddColumn(c => c.NewTextColumn<MailServersTableItem, string>(Resources.MailServersTableView_SenderColumn, 200, x => x.Sender));
        }
    }
}
