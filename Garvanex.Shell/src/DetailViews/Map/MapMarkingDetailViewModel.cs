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

        /// <summary>
        /// A picture loaded on the details page becomes the background at once.
        /// </summary>
        protected override void OnParent(IGarvanexObjectViewModel viewModel)
        {
            base.OnParent(viewModel);
            if (viewModel is MapViewModel parent)
            {
                parent.ImageChanged += (sender, e) =>
                {
                    if (IsLoaded)
                    {
                        ReinitializeMapData(((ClientImageMapData)MapData).Map);
                    }
                };
            }
        }

        /// <summary>
        /// The background is the picture of the map's details page; a map without saved settings
        /// takes the picture's size.
        /// </summary>
        protected override void InitializeMapData(MapData data, ICSObject resource)
        {
            var map = (CentralServer.Map)resource;
            var imageMap = (ClientImageMapData)data;
            imageMap.Initialize(map);
            if (ParentViewModel is MapViewModel parent && parent.Image != null)
            {
                imageMap.Background.Image = parent.ImageData;
                if (string.IsNullOrWhiteSpace(map.UIData))
                {
                    imageMap.Size = imageMap.Background.Size = new System.Windows.Size(parent.Image.Width, parent.Image.Height);
                }
            }
        }
    }
}
