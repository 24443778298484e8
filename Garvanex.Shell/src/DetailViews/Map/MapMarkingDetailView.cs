using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.ImageMap;

namespace Garvanex.Shell.Views.DetailViews.Map
{
    /// <summary>
    /// Marking page of an image map: the image-map editor over the map's scene.
    /// </summary>
    public class MapMarkingDetailView : MapMarkingDetailViewBase
    {
        public MapMarkingDetailView()
            : base(new MapEditorFactory())
        {
            Name = "MapMarkingDetailView";
        }

        /// <summary>
        /// Builds the scene and items the view model loads.
        /// </summary>
        public GarvanexImageMapDataFactory GarvanexImageMapDataFactory { get; } = new GarvanexImageMapDataFactory();

        protected override void SetControllerData(MapData data)
        {
            ((MapEditorController)Controller).SetData(data);
        }
    }
}
