using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Shell.Data;
using Utils = Garvanex.Shell.Views.Common.Utils;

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
            if (data == null)
                return null;

            var result = data.GetReadOnlyEntityMap<CentralServer.Map>().Select(x => new MapsTableItem(x.Value)).ToList();
            result.AddRange(data.GetReadOnlyEntityMap<CentralServer.GeoMap>().Select(x => new MapsTableItem(x.Value)));
            return new GetDataResponse(result);
        }

        private void AddCreateAction<T>(CSObjectTypes objectType, bool isDefault) where T : ICSObject
        {
            Actions.Add(new UserAction(() => ProcessResult(Utils.CreateResource<T>(new ResourceContext { ParentGroup = Context.ParentGroup })))
            {
                Text = ServerModelHelpers.GetCsObjectInfo(objectType).NewItemCommandTitle,
                ActionType = UserActionType.Create,
                IsDefault = isDefault,
                Restrictions = { new ObjectTypesRestriction(objectType) }
            });
        }
    }
}
