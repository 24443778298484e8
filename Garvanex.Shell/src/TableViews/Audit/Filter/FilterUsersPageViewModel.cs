/*
 * Offers the users in the session cache, sorted by title, as checkable items keyed by user id, and
 * ties the page to the filter's Users id list.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// The users the records are restricted to.
    /// </summary>
    [View(typeof(FilterItemsPageView))]
    public class FilterUsersPageViewModel : FilterItemsPageViewModel
    {
        protected override IEnumerable<FilterItem> GetItems()
        {
            return Globals.CurrentSession.DataReader.GetCache<User>().Values
                .OrderBy(x => x.Title)
                .Select(x => new FilterItem(x.Id, x.Title));
        }

        /// <summary>
        /// The ids the filter keeps for this page are the ones in filter.Users.
        /// </summary>
        protected override List<int> GetFilterIds(AuditData.AuditRecordsFilter filter) => filter.Users;
    }
}
