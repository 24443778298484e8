/*
 * Exposes the controller's map data through the shared controller interface.
 */
namespace Garvanex.D2D.Maps {
    public interface IMapController : IController {
        MapData GetData();
    }
}
