using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Infrastructure.Exceptions;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery
{
    /// <summary>
    /// The device auto-discovery wizard: the session's server searches its network, the devices
    /// it found are offered with the models their drivers recognised, and the selected devices
    /// with their selected channels are created together on OK.
    /// </summary>
    public class DeviceAutoDiscoveryViewModel : DialogViewModel
    {
        // No page is shown until the view selects one; the value matches no page, so the view's
        // first selection reaches the setter.
        private DeviceAutoDiscoveryViewType _activeViewType = (DeviceAutoDiscoveryViewType)(-1);
        private bool _isSearching;
        private int _progress;
        private string _info;
        private CancellationTokenSource _searchCancellation;

        public DeviceAutoDiscoveryViewModel()
        {
            Caption = Resources.DeviceAutoDiscoveryViewModel_Caption;
            Result = new DeviceAutoDiscoveryResult();

            var reader = Globals.CurrentSession.DataReader;
            Server = Globals.CurrentSession.Server;
            ActiveConnection = Globals.CurrentSession.Connection;
            PersistedSet = reader.CopyCache(new[] { CSObjectTypes.Device });
            Devices = PersistedSet.GetCsObjects<Device>().ToList();

            StartScanCommand = new HardCommand<bool>(ExecuteStartScanCommand, x => !IsSearching);
            CancelScanCommand = new HardCommand(() => _searchCancellation?.Cancel(), () => IsSearching);
            OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));

            FoundDevices.ListChanged += (s, e) => Update();
            FoundChannels.ListChanged += (s, e) => Update();
            // A search still running when the dialog closes is stopped.
            Closing += (s, e) => _searchCancellation?.Cancel();
        }

        public event EventHandler<ViewChangedEventArgs<DeviceAutoDiscoveryViewType>> ActiveViewChanged;

        public event EventHandler<ViewChangedEventArgs<DeviceAutoDiscoveryGridViewType>> ActiveGridViewChanged;

        /// <summary>
        /// The server whose network is searched and that the found devices are added to.
        /// </summary>
        public IResource Server { get; }

        /// <summary>
        /// The connection to the server, whose host names devices attached to the server.
        /// </summary>
        public GarvanexConnection ActiveConnection { get; }

        /// <summary>
        /// The devices already configured, against which found devices are checked for duplicates.
        /// </summary>
        public List<Device> Devices { get; }

        /// <summary>
        /// The configured devices, for the title uniqueness checks.
        /// </summary>
        public EntitySet PersistedSet { get; }

        /// <summary>
        /// The found devices, for the title uniqueness checks.
        /// </summary>
        public EntitySet LocalSet { get; } = new EntitySet();

        public ResourceUniqueStringsManager ResourceUniqueStringsManager { get; } = new ResourceUniqueStringsManager { ResourceTitleUniquenssStrategy = new ResourceNamingStrategy() };

        public UiBindingList<DeviceGridItem> FoundDevices { get; } = new UiBindingList<DeviceGridItem>();

        public UiBindingList<ChannelsGridItem> FoundChannels { get; } = new UiBindingList<ChannelsGridItem>();

        public FoundDevicesGridViewModel FoundDevicesGridViewModel { get; set; }

        public ChannelsGridViewModel ChannelsGridViewModel { get; set; }

        public Dictionary<DeviceAutoDiscoveryGridViewType, IValidatableGridViewModel> GridViewModelMap { get; } = new Dictionary<DeviceAutoDiscoveryGridViewType, IValidatableGridViewModel>();

        public Dictionary<DeviceAutoDiscoveryViewType, DeviceAutoDiscoveryPageViewModel> ViewModelMap { get; } = new Dictionary<DeviceAutoDiscoveryViewType, DeviceAutoDiscoveryPageViewModel>();

        /// <summary>
        /// Starts a search; with a false parameter the devices found before are dropped first.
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
        public DeviceAutoDiscoveryViewType ActiveViewType
        {
            get => _activeViewType;
            set
            {
                if (_activeViewType == value)
                {
                    return;
                }

                _activeViewType = value;
                RaisePropertyChanged(nameof(ActiveViewType));
                ActiveViewChanged?.Invoke(this, new ViewChangedEventArgs<DeviceAutoDiscoveryViewType>(value));
                if (ViewModelMap.TryGetValue(value, out var page))
                {
                    ActiveGridViewChanged?.Invoke(this, new ViewChangedEventArgs<DeviceAutoDiscoveryGridViewType>(page.MultipleDeviceGridViewType));
                }
            }
        }

        private async void ExecuteStartScanCommand(bool keepFound)
        {
            if (!keepFound)
            {
                FoundChannels.Clear();
                FoundDevices.Clear();
                LocalSet[typeof(Device)].Clear();
            }

            var cancellation = new CancellationTokenSource();
            _searchCancellation = cancellation;
            IsSearching = true;
            Progress = 0;
            Info = Resources.DeviceAutoDiscoveryViewModel_Searching;
            try
            {
                var serverId = Server.Id;
                var found = await Globals.CurrentSession.DataManager.DoAsync(x => x.SearchNetworkDevices(serverId), cancellation.Token);
                foreach (var networkDevice in found)
                {
                    var item = new DeviceGridItem(networkDevice, this) { ServerId = serverId };
                    LocalSet.Add(item.Device);
                    FoundDevices.Add(item);
                    foreach (var channel in item.Channels)
                    {
                        FoundChannels.Add(channel);
                    }

                    item.Update();
                }

                Info = string.Format(Resources.DeviceAutoDiscoveryViewModel_Found_Format, found.Count);
            }
            catch (OperationCanceledException)
            {
                Info = Resources.DeviceAutoDiscoveryViewModel_Cancelled;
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
            var selected = FoundDevices.Where(x => x.IsSelected).ToList();
            return !IsSearching && selected.Count > 0 && selected.All(x => x.IsValid) && FoundChannels.Where(x => x.IsSelected && x.Parent.IsSelected).All(x => x.IsValid);
        }

        private void ExecuteOkCommand()
        {
            var devices = FoundDevices.Where(x => x.IsSelected).ToList();
            var channels = FoundChannels.Where(x => x.IsSelected && x.Parent.IsSelected).ToList();
            var request = new UpdateRequest();
            foreach (var item in devices)
            {
                item.Device.FolderId = Globals.CurrentSession.DefaultFolderId;
                request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Create, item.Device));
            }

            foreach (var item in channels)
            {
                item.DeviceChannel.FolderId = Globals.CurrentSession.DefaultFolderId;
                request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Create, item.DeviceChannel));
            }

            var result = Common.Utils.UpdateObjects(request);
            if (result != null && result.ErrorCode == UpdateResult.ResultCode.NoError)
            {
                var dialogResult = (DeviceAutoDiscoveryResult)Result;
                dialogResult.DevicesCount = devices.Count;
                dialogResult.ChannelCount = channels.Count;
                Close(true);
            }
        }
    }
}
