using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.GeoMap;
using Garvanex.Maps;
using Garvanex.Shell.Views.DetailViews.GeoMap.Data;

namespace Garvanex.Shell.Views.DetailViews.GeoMap
{
    /// <summary>
    /// Builds the geo-map scene of the marking page: cameras, indicators, data channels, web pages
    /// and the security items are the page's own editable kinds; the other kinds come from the
    /// client map factory.
    /// </summary>
    public class GarvanexGeoMapDataFactory : ClientMapDataFactory
    {
        public override MapData CreateMapData()
        {
            return new Garvanex.Maps.GeoMap.ClientGeoMapData();
        }

        protected override Camera CreateCamera(MapData mapData)
        {
            return new GarvanexGeoCamera();
        }

        protected override D2D.Maps.DataChannel CreateDataChannel(MapData mapData)
        {
            return new GarvanexGeoDataChannel();
        }

        protected override D2D.Maps.Indicator CreateIndicator(MapData mapData)
        {
            return new GarvanexGeoIndicator();
        }

        protected override D2D.Maps.Webpage CreateWebpage(MapData mapData)
        {
            return new GarvanexGeoWebpage();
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
