using Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Grids;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Pages.ServerParameters
{
    /// <summary>
    /// The parameters of the found server chosen in the grid: whether it is added, and the title and port it gets.
    /// With no server chosen the page edits nothing.
    /// </summary>
    public class FoundServerParametersViewModel : ServerAutoDiscoveryPageViewModel
    {
        public FoundServerParametersViewModel(ServerAutoDiscoveryViewModel parentViewModel) : base(parentViewModel)
        {
            // The view makes the grids' view models before the pages', so the grid is there to follow.
            parentViewModel.FoundDevicesGridViewModel.CurrentChanged += (s, e) => Update();
        }

        public override ServerAutoDiscoveryGridViewType GridViewType => ServerAutoDiscoveryGridViewType.FoundServers;

        public FoundServerGridItem Server => ParentViewModel.FoundDevicesGridViewModel.Current;

        public bool IsServerChosen => Server != null;

        public bool IsSelected
        {
            get => Server?.IsSelected ?? false;
            set => Edit(x => x.IsSelected = value);
        }

        public string Title
        {
            get => Server?.Title;
            set => Edit(x => x.Title = value);
        }

        public int Port
        {
            get => Server?.Port ?? 0;
            set => Edit(x => x.Port = value);
        }

        private void Edit(System.Action<FoundServerGridItem> edit)
        {
            if (Server == null)
            {
                return;
            }

            edit(Server);
            // Every found server is checked again: a title may now clash with another one, or no longer.
            foreach (var item in ParentViewModel.FoundServers)
            {
                item.Update();
            }

            ParentViewModel.Update();
            Update();
        }
    }
}
