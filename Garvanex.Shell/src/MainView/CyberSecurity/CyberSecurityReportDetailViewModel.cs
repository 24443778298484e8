/*
 * Table model for the cybersecurity report, built from tree items that each carry a list of
 * warnings. SetItems stores the source items and starts a refresh. GetDataAsync then runs on the
 * thread pool and turns each warning of each selected item into one grid row. Rows come back
 * sorted by source type, then source, then problem, and are flagged as sorted.
 */
namespace Garvanex.Shell.Views.MainView.CyberSecurity
{

    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using CentralServer;

    using Garvanex.Infrastructure.Extensions;
    using Garvanex.Shell.Helpers;
    using Garvanex.Shell.Views.TableViews;

    public class CyberSecurityReportDetailViewModel : BaseTableViewModel<CyberSecurityReportGridItem>
    {
        private IEnumerable<CyberSecurityTreeItem> _sourceItems;

        public CyberSecurityReportDetailViewModel(IEnumerable<CyberSecurityTreeItem> items)
        {
            // SetItems starts the first refresh, so data loading begins while the export action is
            // still being added.
            this.SetItems(items);
            this.Actions.Add(this.CreateExportToCsvAction());
        }

        public void SetItems(IEnumerable<CyberSecurityTreeItem> items)
        {
            _sourceItems = items;
            // The refresh is not awaited; the rows appear when GetDataAsync finishes.
            RefreshAsync();
        }

        protected override async Task<GetDataResponse> GetDataAsync(GetDataOptions options, CancellationToken cancellationToken)
        {
            await ContextSwitcher.SwitchToThreadPool();

            var updatedDataSource = new List<CyberSecurityReportGridItem>();
            // Only items that are selected, have an Item and have at least one warning pass; the
            // null-conditional check also skips items whose warning list is null. A selected item
            // with 3 warnings yields 3 rows.
            var filteredItems = _sourceItems
                .Where(x => x.Item != null && x.IsSelected && x.CyberSecurityWarnings?.Count > 0);

            foreach (var dataItem in filteredItems)
            {
                foreach (var warning in dataItem.CyberSecurityWarnings)
                {
                    var item = new CyberSecurityReportGridItem(warning, dataItem);
                    updatedDataSource.Add(item);
                }
            }

            // return refreshed items.
            return await Task.FromResult(new GetDataResponse(
                updatedDataSource.OrderBy(x => x.SourceType).ThenBy(x => x.Source).ThenBy(z => z.Problem).ToList())
            { IsSorted = true });
        }
    }
}
