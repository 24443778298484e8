using CentralServer;
using Garvanex.D2D.Maps.GeoMap;

namespace Garvanex.Shell.Views.DetailViews.GeoMap.Data
{
    /// <summary>
    /// Geo map element tied to a server map item: built from the item, and writing its placement
    /// back into it before the map is saved.
    /// </summary>
    public interface IGarvanexGeoMapObject
    {
        /// <summary>
        /// The map item the element shows.
        /// </summary>
        ICSObject CsObject { get; }

        string DefaultTitle { get; set; }

        /// <summary>
        /// Binds the element to the map and its item; false when the item cannot be shown.
        /// </summary>
        bool Initialize(GeoMapData data, MapItem mapItem);

        /// <summary>
        /// Writes the element's state into its map item; called just before the map is saved.
        /// </summary>
        void UpdateCsObject(GeoMapData scene);
    }
}
