/*
 * Offers the servers in the session cache, sorted by title, as checkable items keyed by server id,
 * and ties the page to the filter's Servers id list.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// The servers whose records are read.
    /// </summary>
    [View(typeof(FilterItemsPageView))]
    public class FilterServersPageViewModel : FilterItemsPageViewModel
    {
        protected override IEnumerable<FilterItem> GetItems()
        {
            return Globals.CurrentSession.DataReader.GetCache<Server>().Values
                .OrderBy(x => x.Title)
                .Select(x => new FilterItem(x.Id, x.Title));
        }

        /// <summary>
        /// The ids the filter keeps for this page are the ones in filter.Servers.
        /// </summary>
        protected override List<int> GetFilterIds(AuditData.AuditRecordsFilter filter) => filter.Servers;
    }
}
