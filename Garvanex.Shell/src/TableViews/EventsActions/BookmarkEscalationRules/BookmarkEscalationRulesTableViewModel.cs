/*
 * Lists bookmark escalation rules in a configuration table. The constructor limits root objects to
 * the bookmark escalation rule resource type and registers the default create, copy, edit and
 * delete actions. When the table loads, GetResourceData fetches rules and the object list from the
 * server, wraps each rule in a table item, and returns them sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using DevExpress.XtraGrid.Columns;

namespace Garvanex.Shell.Views.TableViews.EventsActions.BookmarkEscalationRules
{
    /// <summary>
    /// View model for <see cref="BookmarkEscalationRulesTableView"/>.
    /// </summary>
    [Id("{80692139-6A19-454B-8F72-B32DE073970A}")]
    public class BookmarkEscalationRulesTableViewModel : ConfigurationResourceTableViewModel<BookmarkEscalationRulesTableItem>
    {
        /// <summary>
        /// Create BookmarkEscalationRules table GUI
        /// </summary>
        public BookmarkEscalationRulesTableViewModel() : base(true,true)
        {
            AddRootObjectsFilter(ResourceType.BookmarkEscalationRule);

            AddDefaultCreateUserActions(CSObjectTypes.BookmarkEscalationRule);
            AddDefaultCopyAction();
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        /// <summary>
        /// We had to override this method because we need to:
        /// - Request specific data ServerDatabase.BookmarkEscalationRules and CSObjectTypes.ObjectList
        /// - Order list of items
        /// </summary>
        /// <param name="options"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            // Both object types are requested in a single server call.
            var request = new List<CSObjectTypes> { CSObjectTypes.BookmarkEscalationRule, CSObjectTypes.ObjectList };

            var data = await GetServerDataAsync(request, cancellationToken);

            // With no server data, no items are built and default is returned.
            if (data == null)
                return default;

            var rules = data.GetReadOnlyEntityMap<BookmarkEscalationRule>();

            var items = new List<BookmarkEscalationRulesTableItem>();

            items.AddRange(rules.Select(x => new BookmarkEscalationRulesTableItem(x.Value)));

            // Rows are ordered first by ItemType and then by Title within each type.
            return new GetDataResponse(items.OrderBy(x => x.ItemType).ThenBy(x => x.Title).ToList());
        }
    }
}
