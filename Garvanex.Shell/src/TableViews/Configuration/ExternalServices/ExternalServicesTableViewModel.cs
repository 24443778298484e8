/*
 * Table model of external services and their groups. The constructor registers create (for an
 * external service), copy, edit and delete. GetResourceData fetches both object types in one
 * server request and turns each entity into a row, services first, then groups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.ExternalServices
{
    /// <summary>
    ///     The external services of the system and their groups, with create, edit and delete.
    /// </summary>
    public class ExternalServicesTableViewModel : ConfigurationResourceTableViewModel<ExternalServicesTableItem>
    {
        public ExternalServicesTableViewModel() : base(true, true)
        {
            AddCreateAction<ExternalService>(CSObjectTypes.ExternalService, true);
            AddDefaultCopyAction();
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.ExternalService, CSObjectTypes.ExternalServiceGroup }, cancellationToken);
            // A null fetch result is passed on as a null response, not as an empty table.
            if (data == null)
                return null;

            // Both entity kinds use the same row type, so services and groups share one list.
            var items = data.GetReadOnlyEntityMap<ExternalService>().Select(x => new ExternalServicesTableItem(x.Value))
                .Concat(data.GetReadOnlyEntityMap<ExternalServiceGroup>().Select(x => new ExternalServicesTableItem(x.Value)))
                .ToList();
            return new GetDataResponse(items);
        }    }
}
