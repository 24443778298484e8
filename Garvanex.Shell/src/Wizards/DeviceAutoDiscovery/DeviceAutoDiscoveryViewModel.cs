using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery
{
    /// <summary>
    /// The device auto-discovery wizard: the session's server searches its network, the devices
    /// it found are offered with the models their drivers recognised, and the selected devices
    /// with their selected channels are created together on OK.
    /// </summary>
    public class DeviceAutoDiscoveryViewModel : AutoDiscoveryViewModel<DeviceAutoDiscoveryViewType, DeviceAutoDiscoveryGridViewType, DeviceAutoDiscoveryPageViewModel>
    {
        public DeviceAutoDiscoveryViewModel()
        {
            Caption = Resources.DeviceAutoDiscoveryViewModel_Caption;
            Result = new DeviceAutoDiscoveryResult();

            var reader = Globals.CurrentSession.DataReader;
            Server = Globals.CurrentSession.Server;
            ActiveConnection = Globals.CurrentSession.Connection;
            PersistedSet = reader.CopyCache(new[] { CSObjectTypes.Device });
            Devices = PersistedSet.GetCsObjects<Device>().ToList();

            // With a false parameter the devices found before are dropped first.
            StartScanCommand = new HardCommand<bool>(ExecuteStartScanCommand, x => !IsSearching);

            FoundDevices.ListChanged += (s, e) => Update();
            FoundChannels.ListChanged += (s, e) => Update();
        }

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

        /// <summary>
        /// The page shown; setting it shows the page and the grid it works on.
        /// </summary>
        public DeviceAutoDiscoveryViewType ActiveViewType
        {
            get => ShownPage;
            set => ShowPage(value, nameof(ActiveViewType));
        }

        protected override DeviceAutoDiscoveryGridViewType GetGridViewType(DeviceAutoDiscoveryPageViewModel page) => page.MultipleDeviceGridViewType;

        private void ExecuteStartScanCommand(bool keepFound)
        {
            if (!keepFound)
            {
                FoundChannels.Clear();
                FoundDevices.Clear();
                LocalSet[typeof(Device)].Clear();
            }

            Search(x => x.SearchNetworkDevices(Server.Id), found =>
            {
                foreach (var networkDevice in found)
                {
                    var item = new DeviceGridItem(networkDevice, this) { ServerId = Server.Id };
                    LocalSet.Add(item.Device);
                    FoundDevices.Add(item);
                    foreach (var channel in item.Channels)
                    {
                        FoundChannels.Add(channel);
                    }

                    item.Update();
                }

                return found.Count;
            }, Resources.DeviceAutoDiscoveryViewModel_Searching, Resources.DeviceAutoDiscoveryViewModel_Found_Format, Resources.DeviceAutoDiscoveryViewModel_Cancelled);
        }

        protected override bool CanExecuteOkCommand()
        {
            var selected = FoundDevices.Where(x => x.IsSelected).ToList();
            return !IsSearching && selected.Count > 0 && selected.All(x => x.IsValid) && FoundChannels.Where(x => x.IsSelected && x.Parent.IsSelected).All(x => x.IsValid);
        }

        protected override void ExecuteOkCommand()
        {
            var devices = FoundDevices.Where(x => x.IsSelected).ToList();
            var channels = FoundChannels.Where(x => x.IsSelected && x.Parent.IsSelected).ToList();
            if (CreateInDefaultFolder(devices.Select(x => x.Device).Concat<Resource>(channels.Select(x => x.DeviceChannel))))
            {
                var dialogResult = (DeviceAutoDiscoveryResult)Result;
                dialogResult.DevicesCount = devices.Count;
                dialogResult.ChannelCount = channels.Count;
                Close(true);
            }
        }
    }
}
