using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Grids;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery
{
    /// <summary>
    /// The server auto-discovery wizard: the central server searches its network for recording servers, those not
    /// configured yet are offered, and the selected ones are added as servers on OK.
    /// </summary>
    public class ServerAutoDiscoveryViewModel : AutoDiscoveryViewModel<ServerAutoDiscoveryViewType, ServerAutoDiscoveryGridViewType, ServerAutoDiscoveryPageViewModel>
    {
        public ServerAutoDiscoveryViewModel()
        {
            Caption = Resources.ServerAutoDiscoveryViewModel_Caption;
            // Searches again; the servers found before are dropped.
            StartScanCommand = new HardCommand(ExecuteStartScanCommand, () => !IsSearching);

            FoundServers.ListChanged += (s, e) => Update();
        }

        public UiBindingList<FoundServerGridItem> FoundServers { get; } = new UiBindingList<FoundServerGridItem>();

        public FoundServersGridViewModel FoundDevicesGridViewModel { get; set; }

        /// <summary>
        /// The page shown; setting it shows the page and the grid it works on.
        /// </summary>
        public ServerAutoDiscoveryViewType ActiveServerAutoDiscoveryViewType
        {
            get => ShownPage;
            set => ShowPage(value, nameof(ActiveServerAutoDiscoveryViewType));
        }

        /// <summary>
        /// Whether another server (a configured one, or another found one that is selected) has the title.
        /// </summary>
        public bool IsTitleTaken(FoundServerGridItem item)
        {
            var title = item.Title?.Trim();
            return Globals.CurrentSession.DataReader.GetCache<Server>().Values.Any(x => string.Equals(x.Title?.Trim(), title, StringComparison.CurrentCultureIgnoreCase))
                || FoundServers.Any(x => x != item && x.IsSelected && string.Equals(x.Title?.Trim(), title, StringComparison.CurrentCultureIgnoreCase));
        }

        protected override ServerAutoDiscoveryGridViewType GetGridViewType(ServerAutoDiscoveryPageViewModel page) => page.GridViewType;

        private void ExecuteStartScanCommand()
        {
            FoundServers.Clear();
            Search(x => x.SearchNetworkServers(), found =>
            {
                // A server already in the configuration (the same installation key) is not offered again.
                var configured = new HashSet<string>(Globals.CurrentSession.DataReader.GetData<Server>().Values.Select(x => x.Key).Where(x => !string.IsNullOrEmpty(x)));
                foreach (var server in found.Where(x => !configured.Contains(x.Key)))
                {
                    FoundServers.Add(new FoundServerGridItem(server, this));
                }

                foreach (var item in FoundServers)
                {
                    item.Update();
                }

                return FoundServers.Count;
            }, Resources.ServerAutoDiscoveryViewModel_Searching, Resources.ServerAutoDiscoveryViewModel_Found_Format, Resources.ServerAutoDiscoveryViewModel_Cancelled);
        }

        protected override bool CanExecuteOkCommand()
        {
            var selected = FoundServers.Where(x => x.IsSelected).ToList();
            return !IsSearching && selected.Count > 0 && selected.All(x => x.IsValid);
        }

        protected override void ExecuteOkCommand()
        {
            if (CreateInDefaultFolder(FoundServers.Where(x => x.IsSelected).Select(x => x.Server)))
            {
                Close(true);
            }
        }
    }
}
