using CentralServer;
using Garvanex.D2D.Maps;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// Map element tied to a server object.
    /// </summary>
    public interface IGarvanexMapObject
    {
        /// <summary>
        /// The ICSObject instance, this instance is only for display the object state, any change made in this instance is discarded, if you need to change the cs object clone
        /// the <see cref="IGarvanexMapObject.UpdateCSObject"/> method.
        /// </summary>
        ICSObject CSObject { get; }

        /// <summary>
        /// Binds the element to its map data and map item.
        /// </summary>
        void Initialize(MapData data, CentralServer.MapItem mapItem);

        bool IsCloneable { get; }

        /// <summary>
        /// Updates the object clone, should be called just before the save configuration.
        /// </summary>
        void UpdateCSObject(MapData scene);
    }
}
