/*
 * Offers devices and device channels from the session caches as one list sorted by title, each
 * item keyed by the resource id, and ties the page to the filter's Resources id list.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// The devices and channels the records are restricted to.
    /// </summary>
    [View(typeof(FilterItemsPageView))]
    public class FilterResourcesPageViewModel : FilterItemsPageViewModel
    {
        protected override IEnumerable<FilterItem> GetItems()
        {
            var reader = Globals.CurrentSession.DataReader;
            // Devices are cast to IResource so channel values can be concatenated into one
            // sequence; the sort then mixes devices and channels by title.
            return reader.GetCache<Device>().Values.Cast<IResource>()
                .Concat(reader.GetCache<DeviceChannel>().Values)
                .OrderBy(x => x.Title)
                .Select(x => new FilterItem(x.Id, x.Title));
        }

        protected override List<int> GetFilterIds(AuditData.AuditRecordsFilter filter) => filter.Resources;
    }
}
