using Garvanex.D2D.Maps;
using Garvanex.Maps;
using Garvanex.Maps.ImageMap;
using Garvanex.Shell.Views.DetailViews.Map.Data;

namespace Garvanex.Shell.Views.DetailViews.Map
{
    /// <summary>
    /// Builds the image-map scene of the marking page: cameras and the security items are the
    /// page's own editable kinds, the other kinds come from the client map factory.
    /// </summary>
    public class GarvanexImageMapDataFactory : ClientMapDataFactory
    {
        public override MapData CreateMapData()
        {
            return new ClientImageMapData();
        }

        protected override Camera CreateCamera(MapData mapData)
        {
            return new GarvanexCamera();
        }

        protected override SecurityZone CreateSecurityZone(MapData mapData)
        {
            return new GarvanexSecurityZone();
        }

        protected override SecurityOutput CreateSecurityOutput(MapData mapData)
        {
            return new GarvanexSecurityOutput();
        }

        protected override SecurityPartition CreateSecurityPartition(MapData mapData)
        {
            return new GarvanexSecurityPartition();
        }
    }
}
