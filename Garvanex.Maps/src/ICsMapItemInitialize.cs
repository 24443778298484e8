using CentralServer;
using Garvanex.D2D.Maps;

namespace Garvanex.Maps
{
    /// <summary>
    /// Contract for map items that are built from map data, their server item record and the
    /// resources it links to (looked up by id through IInitializableMapItem.Initialize).
    /// </summary>
    public interface ICsMapItemInitialize : IInitializableMapItem
    {
    }
}
