/*
 * Lists scheduled permissions. Each permission becomes a row with its recipient id, its resource
 * id, and the start and end of its time window. The times are converted from server time to UI
 * time when the row is built. The view model loads permissions through the base class loader and
 * offers create, edit and delete. The view shows the two ids through FormatAsHtmlResource and both
 * times with the general date-time formatter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.EventsActions.ScheduledPermissions
{
    /// <summary>
    /// Grid row for one scheduled permission: who gets it, on what, and when.
    /// </summary>
    public class ScheduledPermissionsTableItem : ResourceTableItem
    {
        public ScheduledPermissionsTableItem(ScheduledPermission permission) : base(permission)
        {
            RecipientId = permission.RecipientId;
            ResourceId = permission.ResourceId;
            // Both ends are converted only once, here. The grid and its formatter see only the
            // converted value, and the row keeps no server time.
            TimeFrom = ConversionHelpers.FromServerToUiTime(permission.TimeFrom);
            TimeTo = ConversionHelpers.FromServerToUiTime(permission.TimeTo);
        }

        public int RecipientId { get; }

        public int ResourceId { get; }

        public DateTime TimeFrom { get; }

        public DateTime TimeTo { get; }
    }

    [Id("{3C0E5B37-6B52-4C8C-9C77-0F5A4A1D1704}")]
    public class ScheduledPermissionsTableViewModel : EventsActionsTableViewModel<ScheduledPermissionsTableItem>
    {
        public ScheduledPermissionsTableViewModel()
        {
            // Unlike the rules table, this table also gets the default create actions for the
            // ScheduledPermission type.
            AddDefaultCreateUserActions(CSObjectTypes.ScheduledPermission);
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            // Each loaded permission is wrapped in a row, and the row's constructor does the time
            // conversion.
            return GetResourceData<ScheduledPermission>(CSObjectTypes.ScheduledPermission, x => new ScheduledPermissionsTableItem(x), cancellationToken);
        }
    }

    public class ScheduledPermissionsTableView : TableView<ScheduledPermissionsTableItem, ScheduledPermissionsTableViewModel>
    {
        public ScheduledPermissionsTableView()
        {
            // The id columns are 180 wide. The From and To columns are 120 wide and apply the
            // general date-time formatter to the times already converted to UI time.
            GridViewBinder.AddResourceColumns<ScheduledPermissionsTableItem>()
                .AddColumn(c => TableExtensions.FormatAsHtmlResource(c.NewTextColumn<ScheduledPermissionsTableItem, int>(Resources.ScheduledPermissionsTableView_RecipientColumn, 180, x => x.RecipientId)))
                .AddColumn(c => TableExtensions.FormatAsHtmlResource(c.NewTextColumn<ScheduledPermissionsTableItem, int>(Resources.TableColumn_Resource, 180, x => x.ResourceId)))
                .AddColumn(c => c.NewTextColumn<ScheduledPermissionsTableItem, DateTime>(Resources.ScheduledPermissionsTableView_FromColumn, 120, x => x.TimeFrom).FormatWith(Globals.Formatters.GeneralDateTimeFormatter))
                .AddColumn(c => c.NewTextColumn<ScheduledPermissionsTableItem, DateTime>(Resources.ScheduledPermissionsTableView_ToColumn, 120, x => x.TimeTo).FormatWith(Globals.Formatters.GeneralDateTimeFormatter));
        }
    }
}
