using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views
{
    /// <summary>
    ///     The table views of the main window. A member with a [View] is shown in the navigation tree under its
    ///     [ViewCategory]; <see cref="None" /> means no table (an item is edited in a dialog instead).
    /// </summary>
    public enum ViewType
    {
        None,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Devices.DevicesTableView))]
        Devices,

        Channels,

        Servers,

        Users,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.Organizations.OrganizationsTableView))]
        Organizations,

        [ViewCategory(CategoryType.Configuration)]
        [View(typeof(TableViews.Configuration.VisualGroups.VisualGroupsTableView))]
        VisualGroups,

        VideoWalls,

        UserButtons,

        Maps,

        Layouts,

        ExternalServices,

        DataChannels,

        [ViewCategory(CategoryType.EventsActions)]
        [View(typeof(TableViews.EventsActions.BookmarkEscalationRules.BookmarkEscalationRulesTableView))]
        BookmarkEscalationRules,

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
