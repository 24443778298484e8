/*
 * Row type and table model for layout templates. Each row wraps one template. The model registers
 * create, edit and delete, with no copy, and loads all templates in one server request, one row
 * per template.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Shell.Views.TableViews.Configuration.Layouts
{
    /// <summary>
    ///     A row of the layouts table: a layout template.
    /// </summary>
    public class LayoutsTableItem : ResourceTableItem
    {
        public LayoutsTableItem(CentralServer.LayoutTemplate template)
            : base(template)
        {
        }
    }

    [Id("{EE10FEC5-FC27-49C8-BD10-30FBCC1CA95F}")]
    public class LayoutsTableViewModel : ConfigurationResourceTableViewModel<LayoutsTableItem>
    {
        /// <summary>
        /// Uses the base's parameterless constructor, unlike the tables that pass true, true.
        /// </summary>
        public LayoutsTableViewModel()
        {
            AddCreateAction<CentralServer.LayoutTemplate>(CSObjectTypes.LayoutTemplate, true);
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.LayoutTemplate }, cancellationToken);
            // A null fetch result is passed on as a null response, not as an empty table.
            if (data == null)
                return null;

            // One row is built per entry of the template map.
            return new GetDataResponse(data.GetReadOnlyEntityMap<CentralServer.LayoutTemplate>().Select(x => new LayoutsTableItem(x.Value)).ToList());
        }
    }
}
