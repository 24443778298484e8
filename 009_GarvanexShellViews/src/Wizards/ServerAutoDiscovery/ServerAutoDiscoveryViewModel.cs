using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Grids;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery
{
    /// <summary>
    /// The server auto-discovery wizard: the central server searches its network for recording servers, those not
    /// configured yet are offered, and the selected ones are added as servers on OK.
    /// </summary>
    public class ServerAutoDiscoveryViewModel : DialogViewModel
    {
        // No page is shown until the view selects one; the value matches no page, so the view's first selection
        // reaches the setter.
        private ServerAutoDiscoveryViewType _activeViewType = (ServerAutoDiscoveryViewType)(-1);
        private bool _isSearching;
        private int _progress;
        private string _info;
        private CancellationTokenSource _searchCancellation;

        public ServerAutoDiscoveryViewModel()
        {
            Caption = Resources.ServerAutoDiscoveryViewModel_Caption;
            StartScanCommand = new HardCommand(ExecuteStartScanCommand, () => !IsSearching);
            CancelScanCommand = new HardCommand(() => _searchCancellation?.Cancel(), () => IsSearching);
            OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));

            FoundServers.ListChanged += (s, e) => Update();
            // A search still running when the dialog closes is stopped.
            Closing += (s, e) => _searchCancellation?.Cancel();
        }

        public event EventHandler<ViewChangedEventArgs<ServerAutoDiscoveryViewType>> ActiveViewChanged;

        public event EventHandler<ViewChangedEventArgs<ServerAutoDiscoveryGridViewType>> ActiveGridViewChanged;

        public UiBindingList<FoundServerGridItem> FoundServers { get; } = new UiBindingList<FoundServerGridItem>();

        public FoundServersGridViewModel FoundDevicesGridViewModel { get; set; }

        public Dictionary<ServerAutoDiscoveryGridViewType, IValidatableGridViewModel> GridViewModelMap { get; } = new Dictionary<ServerAutoDiscoveryGridViewType, IValidatableGridViewModel>();

        public Dictionary<ServerAutoDiscoveryViewType, ServerAutoDiscoveryPageViewModel> ViewModelMap { get; } = new Dictionary<ServerAutoDiscoveryViewType, ServerAutoDiscoveryPageViewModel>();

        /// <summary>
        /// Searches again; the servers found before are dropped.
        /// </summary>
        public ICommand StartScanCommand { get; }

        public ICommand CancelScanCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public bool IsSearching
        {
            get => _isSearching;
            private set => SetField2(ref _isSearching, value);
        }

        /// <summary>
        /// Percent of the search done.
        /// </summary>
        public int Progress
        {
            get => _progress;
            private set => SetField(ref _progress, value);
        }

        /// <summary>
        /// What the search is doing or how it ended.
        /// </summary>
        public string Info
        {
            get => _info;
            private set => SetField(ref _info, value);
        }

        /// <summary>
        /// The page shown; setting it shows the page and the grid it works on.
        /// </summary>
        public ServerAutoDiscoveryViewType ActiveServerAutoDiscoveryViewType
        {
            get => _activeViewType;
            set
            {
                if (_activeViewType == value)
                {
                    return;
                }

                _activeViewType = value;
                RaisePropertyChanged(nameof(ActiveServerAutoDiscoveryViewType));
                ActiveViewChanged?.Invoke(this, new ViewChangedEventArgs<ServerAutoDiscoveryViewType>(value));
                if (ViewModelMap.TryGetValue(value, out var page))
                {
                    ActiveGridViewChanged?.Invoke(this, new ViewChangedEventArgs<ServerAutoDiscoveryGridViewType>(page.GridViewType));
                }
            }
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

        private async void ExecuteStartScanCommand()
        {
            FoundServers.Clear();
            var cancellation = new CancellationTokenSource();
            _searchCancellation = cancellation;
            IsSearching = true;
            Progress = 0;
            Info = Resources.ServerAutoDiscoveryViewModel_Searching;
            try
            {
                var found = await Globals.CurrentSession.DataManager.DoAsync(x => x.SearchNetworkServers(), cancellation.Token);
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

                Info = string.Format(Resources.ServerAutoDiscoveryViewModel_Found_Format, FoundServers.Count);
            }
            catch (OperationCanceledException)
            {
                Info = Resources.ServerAutoDiscoveryViewModel_Cancelled;
            }
            catch (CSException ex)
            {
                // The server refused or failed the search.
                Info = CSException.GetErrorMessage(ex.ErrorCode);
            }
            catch (GarvanexException ex)
            {
                Info = ex.Message;
            }
            finally
            {
                Progress = 100;
                IsSearching = false;
                _searchCancellation = null;
            }
        }

        private bool CanExecuteOkCommand()
        {
            var selected = FoundServers.Where(x => x.IsSelected).ToList();
            return !IsSearching && selected.Count > 0 && selected.All(x => x.IsValid);
        }

        private void ExecuteOkCommand()
        {
            var request = new UpdateRequest();
            foreach (var item in FoundServers.Where(x => x.IsSelected))
            {
                item.Server.FolderId = Globals.CurrentSession.DefaultFolderId;
                request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Create, item.Server));
            }

            var result = Common.Utils.UpdateObjects(request);
            if (result != null && result.ErrorCode == UpdateResult.ResultCode.NoError)
            {
                Close(true);
            }
        }
    }
}
