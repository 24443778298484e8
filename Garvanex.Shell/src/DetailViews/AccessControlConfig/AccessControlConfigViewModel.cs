using CentralServer;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig
{
    /// <summary>
    /// Dialog over one access control configuration: its details, the definitions the system
    /// reports, the items it has and, for a Gallagher system, the actions it offers.
    /// </summary>
    public class AccessControlConfigViewModel : ResourceViewModel<CentralServer.AccessControlConfig>
    {
        public AccessControlConfigViewModel()
            : base(DatabaseType.Config)
        {
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.AccessControlDefinitions));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.AccessControlItems));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.AccessControlGallaherActions)
            {
                // The kind chosen on the details page counts before it is saved.
                IsVisibleDelegate = () => (GetViewModel<AccessControlConfigDetailViewModel>(PageViewType.Details)?.SystemType ?? CsObject?.SystemType) == AccessControlSystemType.Gallagher
            });
        }

        protected override CentralServer.AccessControlConfig GetNewItem()
        {
            var accessControl = base.GetNewItem();
            // A new configuration runs on the central server.
            accessControl.ParentId = BuiltInResources.CenralServerId;
            return accessControl;
        }
    }
}
