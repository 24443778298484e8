using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.GeoMap;
using Garvanex.Shell.Views.DetailViews.Map;

namespace Garvanex.Shell.Views.DetailViews.GeoMap
{
    /// <summary>
    /// Marking page of a geo map: the geo-map editor over the map's scene.
    /// </summary>
    public class GeoMapMarkingDetailView : MapMarkingDetailViewBase
    {
        public GeoMapMarkingDetailView()
            : base(new MapEditorFactory())
        {
            Name = "GeoMapMarkingDetailView";
        }

        /// <summary>
        /// Builds the scene and items the view model loads.
        /// </summary>
        public GarvanexGeoMapDataFactory GarvanexGeoMapDataFactory { get; } = new GarvanexGeoMapDataFactory();

        protected override void SetControllerData(MapData data)
        {
            ((MapEditorController)Controller).SetData(data);
        }
    }
}
