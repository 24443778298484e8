using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Server
{
    /// <summary>
    ///     The dialog of a server: its title here, the other pages (connection, failover, watchdog, storage,
    ///     policies ...) come from the shared page registry.
    /// </summary>
    public class ServerView : CsObjectView
    {
        public ServerView()
        {
            Name = "ServerView";
            ViewInfos.Add(PageViewType.Details, new ViewInfo
            {
                Text = Resources.ServerView_Text,
                ImageType = ImageType.ServerType1,
                ViewGenerator = vm => new ViewWrapper
                {
                    View = new DefaultDetailView<CentralServer.Server> { ViewModel = vm },
                    Caption = Resources.ServerView_Caption
                },
                ViewModelGenerator = () => new DefaultDetailPageViewModel<CentralServer.Server>()
            });
            ViewModel = new ServerViewModel();
        }
    }
}
