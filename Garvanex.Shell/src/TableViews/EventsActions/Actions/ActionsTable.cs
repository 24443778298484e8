/*
 * Row, table model and grid for actions. A row copies the action's type and its ParentId, as
 * TargetId, when it is built. The model registers the default create actions for Action, plus
 * copy, edit and delete, and hands loading to the base's generic GetResourceData with a row
 * factory. The grid adds a type column shown by display name and a resource column built from
 * TargetId.
 */
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.EventsActions.Actions
{
    /// <summary>
    /// Grid row for one action: its type and the resource it works on.
    /// </summary>
    public class ActionsTableItem : ResourceTableItem
    {
        public ActionsTableItem(CentralServer.Action action) : base(action)
        {
            ActionType = action.ActionType;
            // ParentId is the resource the action works on; both values are copied, so later
            // changes to the action object do not reach this row.
            TargetId = action.ParentId;
        }

        public ActionTypes ActionType { get; }

        public int TargetId { get; }
    }

    [Id("{3C0E5B37-6B52-4C8C-9C77-0F5A4A1D1702}")]
    public class ActionsTableViewModel : EventsActionsTableViewModel<ActionsTableItem>
    {
        public ActionsTableViewModel()
        {
            AddDefaultCreateUserActions(CSObjectTypes.Action);
            AddDefaultCopyAction();
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            // Not async: the base's task is returned as is, with the lambda turning each loaded
            // action into a row.
            return GetResourceData<CentralServer.Action>(CSObjectTypes.Action, x => new ActionsTableItem(x), cancellationToken);
        }
    }

    public class ActionsTableView : TableView<ActionsTableItem, ActionsTableViewModel>
    {
        public ActionsTableView()
        {
            GridViewBinder.AddResourceColumns<ActionsTableItem>()
                .AddColumn(c => c.NewColumn<ActionsTableItem, ActionTypes>(Resources.Column_Type, 150, x => x.ActionType).FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
                .AddColumn(c => TableExtensions.FormatAsHtmlResource(c.NewTextColumn<ActionsTableItem, int>(Resources.TableColumn_Resource, 200, x => x.TargetId)));
        }
    }
}
