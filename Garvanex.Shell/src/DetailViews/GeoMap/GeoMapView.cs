using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.GeoMap
{
    /// <summary>
    ///     The dialog of a geo map: its title here, the marking page from the shared page registry.
    /// </summary>
    public class GeoMapView : CsObjectView
    {
        public GeoMapView()
        {
            Name = "GeoMapView";
            ViewInfos.Add(PageViewType.Details, new ViewInfo
            {
                Text = Resources.GeoMapView_Text,
                ImageType = ImageType.DetailSection_32x32,
                ViewGenerator = vm => new ViewWrapper
                {
                    View = new DefaultDetailView<CentralServer.GeoMap> { ViewModel = vm },
                    Caption = Resources.GeoMapView_Caption
                },
                ViewModelGenerator = () => new DefaultDetailPageViewModel<CentralServer.GeoMap>()
            });
            ViewModel = new GeoMapViewModel();
        }
    }

    /// <summary>
    ///     A geo map with its details and marking pages.
    /// </summary>
    public class GeoMapViewModel : ResourceViewModel<CentralServer.GeoMap>
    {
        public GeoMapViewModel()
        {
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.GeoMapMarking));
        }
    }
}
