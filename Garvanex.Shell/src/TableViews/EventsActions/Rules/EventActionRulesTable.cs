/*
 * Lists event-action rules. Each rule becomes a row holding the id of the event that starts it and
 * the id of the action it runs, and the view shows both ids after the shared resource columns. The
 * view model loads rules through the base class's generic loader and maps each rule to a row. It
 * offers only edit and delete; no create action is added.
 */
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.EventsActions.Rules
{
    /// <summary>
    /// Grid row for one rule: the event that starts it and the action it runs.
    /// </summary>
    public class EventActionRulesTableItem : ResourceTableItem
    {
        public EventActionRulesTableItem(EventActionRule rule) : base(rule)
        {
            EventId = rule.EventId;
            ActionId = rule.ActionId;
        }

        public int EventId { get; }

        public int ActionId { get; }
    }

    [Id("{3C0E5B37-6B52-4C8C-9C77-0F5A4A1D1703}")]
    public class EventActionRulesTableViewModel : EventsActionsTableViewModel<EventActionRulesTableItem>
    {
        public EventActionRulesTableViewModel()
        {
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            // Fetches objects of the EventActionRule type and wraps each one in a row.
            return GetResourceData<EventActionRule>(CSObjectTypes.EventActionRule, x => new EventActionRulesTableItem(x), cancellationToken);
        }
    }

    public class EventActionRulesTableView : TableView<EventActionRulesTableItem, EventActionRulesTableViewModel>
    {
        public EventActionRulesTableView()
        {
            // Both columns bind to integer ids and go through FormatAsHtmlResource, the same way
            // as the recipient and resource columns of the scheduled permissions table.
            GridViewBinder.AddResourceColumns<EventActionRulesTableItem>()
                .AddColumn(c => TableExtensions.FormatAsHtmlResource(c.NewTextColumn<EventActionRulesTableItem, int>(Resources.EventActionRulesTableView_EventColumn, 200, x => x.EventId)))
                .AddColumn(c => TableExtensions.FormatAsHtmlResource(c.NewTextColumn<EventActionRulesTableItem, int>(Resources.EventActionRulesTableView_ActionColumn, 200, x => x.ActionId)));
        }
    }
}
