using Garvanex.D2D.Maps;
using Garvanex.Maps.GeoMap;
using Garvanex.Maps.ImageMap;

namespace Garvanex.Maps
{
    /// <summary>
    /// Client factory of image maps: empty server-bound image maps and the Cs* items.
    /// </summary>
    public class ClientImageMapDataFactory : ClientMapDataFactory
    {
        public override MapData CreateMapData()
        {
            return new ClientImageMapData();
        }
    }

    /// <summary>
    /// Client factory of geo maps: empty server-bound geo maps and the Cs* items.
    /// </summary>
    public class ClientGeoMapDataFactory : ClientMapDataFactory
    {
        public override MapData CreateMapData()
        {
            return new ClientGeoMapData();
        }
    }
}
