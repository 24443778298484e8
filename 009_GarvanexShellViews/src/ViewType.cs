using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.TableViews.Configuration.Devices;
using Garvanex.Shell.Views.TableViews.Configuration.Organizations;
using Garvanex.Shell.Views.TableViews.Configuration.VisualGroups;
using Garvanex.Shell.Views.TableViews.EventsActions.BookmarkEscalationRules;

namespace Garvanex.Shell.Views
{
    /// <summary>
    ///     The table views of the main window. A member with a [View] is shown in the navigation tree under its
    ///     [ViewCategory]; <see cref="None" /> means no table (an item is edited in a dialog instead).
    /// </summary>
    public enum ViewType
    {
        None,

        [View(typeof(DevicesTableView)), ViewCategory(CategoryType.Configuration)]
        Devices,

        Channels,

        Servers,

        Users,

        [View(typeof(OrganizationsTableView)), ViewCategory(CategoryType.Configuration)]
        Organizations,

        [View(typeof(VisualGroupsTableView)), ViewCategory(CategoryType.Configuration)]
        VisualGroups,

        VideoWalls,

        UserButtons,

        Maps,

        Layouts,

        ExternalServices,

        DataChannels,

        [View(typeof(BookmarkEscalationRulesTableView)), ViewCategory(CategoryType.EventsActions)]
        BookmarkEscalationRules
    }
}
