using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery
{
    /// <summary>
    /// A page of the server auto-discovery wizard, with the grid it works on.
    /// </summary>
    public abstract class ServerAutoDiscoveryPageViewModel : ViewModel
    {
        protected ServerAutoDiscoveryPageViewModel(ServerAutoDiscoveryViewModel parentViewModel)
        {
            ParentViewModel = parentViewModel;
        }

        public ServerAutoDiscoveryViewModel ParentViewModel { get; }

        public abstract ServerAutoDiscoveryGridViewType GridViewType { get; }
    }
}
