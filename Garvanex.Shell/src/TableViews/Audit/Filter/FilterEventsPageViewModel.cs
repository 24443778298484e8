/*
 * Offers every EventType except Unknown as a checkable item, keyed by the enum's integer value,
 * and ties the page to the filter's Events id list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using CentralServer.Audit;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// The event types the records are restricted to.
    /// </summary>
    [View(typeof(FilterItemsPageView))]
    public class FilterEventsPageViewModel : FilterItemsPageViewModel
    {
        protected override IEnumerable<FilterItem> GetItems()
        {
            // Unknown is dropped, so it can never be checked into the filter.
            return Enum.GetValues(typeof(EventType)).Cast<EventType>()
                .Where(x => x != EventType.Unknown)
                .Select(x => new FilterItem((int)x, x.ToString()));
        }

        protected override List<int> GetFilterIds(AuditData.AuditRecordsFilter filter) => filter.Events;
    }
}
