using CentralServer;
using Garvanex.D2D.Maps;

namespace Garvanex.Maps
{
    /// <summary>
    /// Contract for map items that are built from map data, their server item record and the
    /// resource that links to them.
    /// </summary>
    public interface ICsMapItemInitialize
    {
        /// <summary>
        /// Initializes this Map with the given data and Resources.
        /// </summary>
        /// <param name="data">The map data.</param>
        /// <param name="mapItem">The resource to initialize with.</param>
        /// <param name="linkedResource">The resource that links to the map item resource.</param>
        bool Initialize(MapData data, MapItem mapItem, IResource linkedResource);
    }
}
