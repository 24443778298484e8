/*
 * Lists the views of the main window as an enum, with the metadata carried in attributes.
 * ViewCategory places a member in a navigation category, View names the table view class shown for
 * it, and RequiredPermission marks a view that needs an admin permission. Members without
 * attributes are still valid values but have no table view. The values are implicit, so inserting
 * a member shifts the number of every member after it.
 */
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views
{
    /// <summary>
    ///     The table views of the main window. A member with a [View] is shown in the navigation tree under its
    ///     [ViewCategory]; <see cref="None" /> means no table (an item is edited in a dialog instead).
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// None is 0, so an unset ViewType field or a default(ViewType) is None.
        /// </summary>
        None,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Devices.DevicesTableView))]
        Devices,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Channels.ChannelsTableView))]
        Channels,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Servers.ServersTableView))]
        Servers,

        /// <summary>
        /// Users is the only member here with a RequiredPermission, which names
        /// AdminPermissions.Management.
        /// </summary>
        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Users.UsersTableView))]
        [Data.RequiredPermission(CentralServer.AdminPermissions.Management)]
        Users,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Organizations.OrganizationsTableView))]
        Organizations,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.VisualGroups.VisualGroupsTableView))]
        VisualGroups,

        /// <summary>
        /// VideoWalls, UserButtons and DataChannels carry no attributes, so like None they have no
        /// category and no view class.
        /// </summary>
        VideoWalls,

        UserButtons,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Maps.MapsTableView))]
        Maps,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Layouts.LayoutsTableView))]
        Layouts,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.ExternalServices.ExternalServicesTableView))]
        ExternalServices,

        DataChannels,

        /// <summary>
        /// BookmarkEscalationRules sits among the configuration members but belongs to the
        /// events-actions category. The category comes from the attribute, not from the member's
        /// position.
        /// </summary>
        [ViewCategory(CategoryType.EventsActions)]
        [View(typeof(TableViews.EventsActions.BookmarkEscalationRules.BookmarkEscalationRulesTableView))]
        BookmarkEscalationRules,

        /// <summary>
        /// This is the only member in the Audit category.
        /// </summary>
        [ViewCategory(CategoryType.Audit)]
        [View(typeof(TableViews.Audit.AuditJournalProblems.AuditJournalProblemsTableView))]
        AuditJournalProblems,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.DataSources.DataSourcesTableView))]
        DataSources,

        [ViewCategory(CategoryType.EventsActions)]
        [View(typeof(TableViews.EventsActions.Events.EventsTableView))]
        Events,

        [ViewCategory(CategoryType.EventsActions)]
        [View(typeof(TableViews.EventsActions.Actions.ActionsTableView))]
        Actions,

        [ViewCategory(CategoryType.EventsActions)]
        [View(typeof(TableViews.EventsActions.Rules.EventActionRulesTableView))]
        EventActionRules,

        [ViewCategory(CategoryType.EventsActions)]
        [View(typeof(TableViews.EventsActions.MailServers.MailServersTableView))]
        MailServers,

        [ViewCategory(CategoryType.EventsActions)]
        [View(typeof(TableViews.EventsActions.ScheduledPermissions.ScheduledPermissionsTableView))]
        ScheduledPermissions
    }
}
