/*
 * Row type and table model for maps, where image maps and geo maps share one table. The row type
 * has one constructor per map kind, both handing the map to ResourceTableItem. The model registers
 * a create action for each kind, plus edit and delete. It loads both types in one server request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Shell.Views.TableViews.Configuration.Maps
{
    /// <summary>
    ///     A row of the maps table: an image map or a geo map.
    /// </summary>
    public class MapsTableItem : ResourceTableItem
    {
        public MapsTableItem(CentralServer.Map map)
            : base(map)
        {
        }

        public MapsTableItem(CentralServer.GeoMap map)
            : base(map)
        {
        }
    }

    [Id("{F849BF79-28AD-42E6-99B2-833D74F5F6E8}")]
    public class MapsTableViewModel : ConfigurationResourceTableViewModel<MapsTableItem>
    {
        public MapsTableViewModel() : base(true, true)
        {
            AddCreateAction<CentralServer.Map>(CSObjectTypes.Map, true);
            AddCreateAction<CentralServer.GeoMap>(CSObjectTypes.GeoMap, false);
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.Map, CSObjectTypes.GeoMap }, cancellationToken);
            // A null fetch result is passed on as a null response, not as an empty table.
            if (data == null)
                return null;

            var result = data.GetReadOnlyEntityMap<CentralServer.Map>().Select(x => new MapsTableItem(x.Value)).ToList();
            // AddRange appends the geo maps after all image maps, so rows arrive grouped by kind
            // before any grid sorting.
            result.AddRange(data.GetReadOnlyEntityMap<CentralServer.GeoMap>().Select(x => new MapsTableItem(x.Value)));
            return new GetDataResponse(result);
        }
    }
}
