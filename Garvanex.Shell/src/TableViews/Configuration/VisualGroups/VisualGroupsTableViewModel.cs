/*
 * Table model of visual groups. It registers create, copy, edit and delete, and loads every visual
 * group in one server request, one row per group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.VisualGroups
{
    /// <summary>
    ///     The visual groups of the system: one row per group, with create, edit and delete.
    /// </summary>
    public class VisualGroupsTableViewModel : ConfigurationResourceTableViewModel<VisualGroupsTableItem>
    {
        public VisualGroupsTableViewModel() : base(true, true)
        {
            AddCreateAction<VisualGroup>(CSObjectTypes.VisualGroup, true);
            AddDefaultCopyAction();
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.VisualGroup }, cancellationToken);
            // A null fetch result is passed on as a null response, not as an empty table.
            if (data == null)
                return null;

            var groups = data.GetReadOnlyEntityMap<VisualGroup>();
            return new GetDataResponse(groups.Select(x => new VisualGroupsTableItem(x.Value)).ToList());
        }    }
}
