/*
 * Row, table model and grid for events. A row copies the event's type and its ParentId, as
 * SourceId, when it is built. The model registers the default create actions for Event, plus copy,
 * edit and delete, and hands loading to the base's generic GetResourceData with a row factory. The
 * grid adds a type column shown by display name and a resource column built from SourceId.
 */
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.EventsActions.Events
{
    /// <summary>
    /// Grid row for one event: its type and the resource it comes from.
    /// </summary>
    public class EventsTableItem : ResourceTableItem
    {
        public EventsTableItem(CentralServer.Event @event) : base(@event)
        {
            EventType = @event.EventType;
            // ParentId is the resource the event comes from; both values are copied, so later
            // changes to the event object do not reach this row.
            SourceId = @event.ParentId;
        }

        public EventTypes EventType { get; }

        public int SourceId { get; }
    }

    [Id("{3C0E5B37-6B52-4C8C-9C77-0F5A4A1D1701}")]
    public class EventsTableViewModel : EventsActionsTableViewModel<EventsTableItem>
    {
        public EventsTableViewModel()
        {
            AddDefaultCreateUserActions(CSObjectTypes.Event);
            AddDefaultCopyAction();
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            // Not async: the base's task is returned as is, with the lambda turning each loaded
            // event into a row.
            return GetResourceData<CentralServer.Event>(CSObjectTypes.Event, x => new EventsTableItem(x), cancellationToken);
        }
    }

    public class EventsTableView : TableView<EventsTableItem, EventsTableViewModel>
    {
        public EventsTableView()
        {
            GridViewBinder.AddResourceColumns<EventsTableItem>()
                .AddColumn(c => c.NewColumn<EventsTableItem, EventTypes>(Resources.Column_Type, 150, x => x.EventType).FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
                .AddColumn(c => TableExtensions.FormatAsHtmlResource(c.NewTextColumn<EventsTableItem, int>(Resources.TableColumn_Resource, 200, x => x.SourceId)));
        }
    }
}
