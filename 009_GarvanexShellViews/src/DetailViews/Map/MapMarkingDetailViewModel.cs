using CentralServer;
using Garvanex.D2D.Maps;
using Garvanex.Maps.ImageMap;

namespace Garvanex.Shell.Views.DetailViews.Map
{
    /// <summary>
    /// Marking page of an image map.
    /// </summary>
    public class MapMarkingDetailViewModel : MapMarkingDetailViewModelBase
    {
        public MapMarkingDetailViewModel(GarvanexImageMapDataFactory factory)
            : base(factory)
        {
        }

        protected override void InitializeMapData(MapData data, ICSObject resource)
        {
            ((ClientImageMapData)data).Initialize((CentralServer.Map)resource);
        }
    }
}
