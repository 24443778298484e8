/*
 * Loads and creates server storage objects in the configuration database and forwards each loaded
 * object to its page view models.
 */
using CentralServer;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Shared;

namespace Garvanex.Shell.Views.DetailViews.ServerStorage
{
    public class ServerStorageViewModel : CSObjectViewModel<CentralServer.ServerStorage>
    {
        #region Constructors

        public ServerStorageViewModel()
            : base(DatabaseType.Config)
        {
            this.PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
        }

        #endregion

        #region ViewModelBase<CentralServer.ServerStorage> Members

        protected override void Load(CentralServer.ServerStorage resource)
        {
            base.Load(resource);

            // Only page view models that implement ICSObjectPageViewModel are loaded. The as-cast
            // and null check skip every other page, including pages with no view model, and no
            // response is passed.
            foreach (var info in this.PageViewModelInfos)
            {
                (info.Value.ViewModel as ICSObjectPageViewModel)?.Load(this.CsObject, null);
            }
        }

        protected override CentralServer.ServerStorage GetNewItem()
        {
            // A new item takes the next generated Id and belongs to the server in the current
            // context.
            return new CentralServer.ServerStorage
            {
                Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                ServerId = this.Context.Server.Id
            };
        }
        #endregion
    }
}
