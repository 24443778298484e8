using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.ExternalService
{
    /// <summary>
    /// An external service: the DraroDex details and events pages for a DraroDex service, and the
    /// events and actions that use the service.
    /// </summary>
    public class ExternalServiceViewModel : ResourceViewModel<CentralServer.ExternalService>
    {
        public ExternalServiceViewModel()
            : base(DatabaseType.Configuration)
        {
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DraroDexDetails)
            {
                IsVisibleDelegate = IsDraroDex
            });
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DraroDexEvents)
            {
                IsVisibleDelegate = IsDraroDex
            });
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ExternalServiceEventsAndActions));
        }

        private bool IsDraroDex()
        {
            return CsObject?.ServiceType == CentralServer.ExternalService.DraroDexServiceType;
        }

        /// <summary>
        /// A new service is a DraroDex service of the central server.
        /// </summary>
        protected override CentralServer.ExternalService GetNewItem()
        {
            return new CentralServer.ExternalService
            {
                Id = Globals.CurrentSession.ObjectFactory.GetNextId(),
                ServiceType = CentralServer.ExternalService.DraroDexServiceType,
                ServerId = BuiltInResources.CenralServerId,
                FolderId = Globals.CurrentSession.DefaultFolderId,
            };
        }
    }
}
