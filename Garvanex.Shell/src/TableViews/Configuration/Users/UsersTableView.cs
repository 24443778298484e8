/*
 * Grid of users and groups: the shared resource columns plus a Status column, 120 wide, shown
 * through the enum display-name formatter rather than as the raw enum name.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Configuration.Users
{
    /// <summary>
    ///     The users and user groups of the system.
    /// </summary>
    public class UsersTableView : TableView<UsersTableItem, UsersTableViewModel>
    {
        public UsersTableView()
        {
            GridViewBinder.AddResourceColumns<UsersTableItem>()
                .AddColumn(c => c.NewTextColumn<UsersTableItem, UserStatus>(Resources.TableColumn_Status, 120, x => x.Status).FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
        }
    }
}
