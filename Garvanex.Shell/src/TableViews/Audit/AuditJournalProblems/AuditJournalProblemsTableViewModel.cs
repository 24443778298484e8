using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Audit.AuditJournalProblems
{
    /// <summary>
    /// The audit journal of the connected server, read through <see cref="Query"/>: newest first until the
    /// filter dialog changes the query.
    /// </summary>
    public class AuditJournalProblemsTableViewModel : BaseTableViewModel<AuditJournalTableItem>
    {
        public AuditJournalProblemsTableViewModel()
        {
            Query.Filter.OrderBy = AuditData.AuditRecordsOrder.TimeDesc;
            Actions.Add(new UserAction(ExecuteFilterCommand) { Text = Resources.FilterViewModel_Filter, ActionType = UserActionType.Other });
            Actions.Add(new UserAction(ExecuteViewCommand, () => Current != null) { Text = Resources.ActionView_Str_Details, ActionType = UserActionType.Other, Tag = "View" });
            Actions.Add(CreateExportToCsvAction());
        }

        public AuditQuery Query { get; } = new AuditQuery();

        public AuditData.AuditRecordsFilter AuditJournalFilter => Query.Filter;

        protected override async Task<GetDataResponse> GetDataAsync(GetDataOptions options, CancellationToken cancellationToken)
        {
            var session = Globals.CurrentSession;
            if (Query.ServerId == 0)
                Query.ServerId = session.Server?.Id ?? 0;
            // The records name users, resources and servers by id: the cache gives their titles.
            await session.DataReader.RefreshAsync(new[] { CSObjectTypes.Resource, CSObjectTypes.Server }, cancellationToken);
            var result = await Query.GetAuditRecordsResultAsync(cancellationToken);
            var servers = session.DataReader.GetCache<Server>();
            var items = result.AuditRecords.Select(x => new AuditJournalTableItem(
                x,
                servers.TryGetValue(x.ServerId, out var server) ? server.GetDisplayTitle() : x.ServerId.ToString(),
                FormatterHelper.Default)).ToList();
            return new GetDataResponse(items) { IsSorted = true };
        }

        /// <summary>
        /// Edits the query in the audit filter dialog; the table is read again when it is accepted.
        /// </summary>
        private async void ExecuteFilterCommand()
        {
            if (Common.Utils.EditAuditQuery(Query))
                await RefreshAsync();
        }

        private void ExecuteViewCommand()
        {
            var item = Current;
            DialogUtils.ShowInformation(string.Join(System.Environment.NewLine, item.Event, item.Result, item.Details.Replace("; ", System.Environment.NewLine)));
        }
    }
}
