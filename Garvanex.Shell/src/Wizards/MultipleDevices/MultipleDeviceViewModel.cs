/*
 * Runs the multiple-device wizard. Devices and their channels are kept in two binding lists, and
 * every change to either calls Update. Each device and channel item is checked by a shared
 * validator set up in the constructor. AddDevices creates devices of one model with unique titles,
 * RemoveDevices drops them together with their channels, and GetObjectsToCreate hands all devices
 * and channels on for creation.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.Wizards.MultipleDevices.Grids;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices
{
    /// <summary>
    /// The multiple-device wizard: devices of one model added in a batch, each with the channels
    /// its model has, edited in the grid pages and created together on OK.
    /// </summary>
    public class MultipleDeviceViewModel : MultipleDevicesWizardViewModel
    {
        /// <summary>
        /// Shared by all device items; its rules are added in the constructor, before any item
        /// exists.
        /// </summary>
        private readonly Validator<DevicesValidatableGridItem> _deviceValidator = new Validator<DevicesValidatableGridItem>();
        private readonly Validator<ChannelGridItem> _channelValidator = new Validator<ChannelGridItem>();

        public MultipleDeviceViewModel()
        {
            Caption = Resources.MultipleDeviceViewModel_Caption;

            _deviceValidator.AddRule(x => x.DeviceName, x => !string.IsNullOrWhiteSpace(x.DeviceName), x => Resources.MultipleDeviceViewModel_DeviceNameRequired);
            _deviceValidator.AddRule(x => x.ModelId, x => x.ModelId != 0, x => Resources.MultipleDeviceViewModel_ModelRequired);
            _deviceValidator.AddRule(x => x.ServerId, x => x.ServerId != 0, x => Resources.MultipleDeviceViewModel_ServerRequired);
            // Only a network device is reached through a host.
            _deviceValidator.AddRule(x => x.Host, x => !x.IsNetworkDevice || !string.IsNullOrWhiteSpace(x.Host), x => Resources.MultipleDeviceViewModel_HostRequired);
            // A device needs a name, a model and a server, plus a host when it is a network
            // device; a channel needs a name.
            _channelValidator.AddRule(x => x.ChannelName, x => !string.IsNullOrWhiteSpace(x.ChannelName), x => Resources.MultipleDeviceViewModel_ChannelNameRequired);

            // Any add, remove or item change in either list calls Update.
            Devices.ListChanged += (s, e) => Update();
            Channels.ListChanged += (s, e) => Update();
        }

        public BindingList<DevicesValidatableGridItem> Devices { get; } = new BindingList<DevicesValidatableGridItem>();

        public BindingList<ChannelGridItem> Channels { get; } = new BindingList<ChannelGridItem>();

        public DevicesGridViewModel DevicesGridViewModel { get; set; }

        public ChannelsGridViewModel ChannelsGridViewModel { get; set; }

        /// <summary>
        /// Channels alone do not count: with no device there is nothing to create.
        /// </summary>
        protected override bool HasObjectsToCreate => Devices.Count > 0;

        /// <summary>
        /// Adds <paramref name="count"/> devices of the model on the server, titled after the model
        /// and made unique among the existing devices and those already in the wizard.
        /// </summary>
        public void AddDevices(int count, int modelId, int serverId)
        {
            var model = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>()[modelId];
            // Holds the wizard's devices and, as the loop runs, each new one. Every title is
            // therefore unique against both these and the copied cache of existing devices.
            var added = new EntitySet();
            foreach (var item in Devices)
            {
                added.Add(item.Device);
            }

            var cache = Globals.CurrentSession.DataReader.CopyCache(new[] { CSObjectTypes.Device });
            var uniqueStrings = new ResourceUniqueStringsManager { ResourceTitleUniquenssStrategy = new ResourceNamingStrategy() };
            // With count 0, nothing is added.
            for (var i = 0; i < count; i++)
            {
                var device = new Device
                {
                    Id = Globals.CurrentSession.ObjectFactory.GetNextId(),
                    ParentId = serverId,
                    FolderId = Globals.CurrentSession.DefaultFolderId,
                };
                // The model's data dictionary gives its default port.
                if (model.DataDictionary != null && model.DataDictionary.TryGetValue(DeviceModelFeature.DevicePort, out var port) && int.TryParse(port, out var portNumber))
                {
                    device.Port = portNumber;
                }

                // Each title starts from the model title and is made unique by the strategy.
                // Because the device joins added right after, the next one in the loop gets a
                // different title again.
                device.Title = uniqueStrings.GetUniqueValue<Device, string>(new IReadOnlyEntitySet[] { cache, added }, x => x.Title, model.Title, uniqueStrings.ResourceTitleUniquenssStrategy);
                added.Add(device);

                var item = new DevicesValidatableGridItem(_deviceValidator, device, this);
                // The item joins Devices before its model is set.
                Devices.Add(item);
                // The model setter also creates the model's channels.
                item.ModelId = modelId;
                item.Update();
            }
        }

        /// <summary>
        /// Takes the devices and their channels out of the wizard.
        /// </summary>
        public void RemoveDevices(IList<DevicesValidatableGridItem> devices)
        {
            // Iterates a copy, so the loop is unaffected if the given list changes as items leave
            // Devices. Each device's channels, matched by ParentId, are removed before the device.
            foreach (var item in devices.ToList())
            {
                RemoveChannels(Channels.Where(x => x.ParentId == item.Device.Id).ToList());
                Devices.Remove(item);
            }
        }

        public void AddChannel(DeviceChannel channel)
        {
            // Every added channel goes into the session's default folder.
            channel.FolderId = Globals.CurrentSession.DefaultFolderId;
            // GetDeviceTitle lets the item look up its parent device's current name.
            var item = new ChannelGridItem(_channelValidator, channel, GetDeviceTitle);
            Channels.Add(item);
            item.Update();
        }

        public void RemoveChannels(IList<ChannelGridItem> channels)
        {
            // Channels that are not in the list are skipped by Remove without an error.
            foreach (var channel in channels)
            {
                Channels.Remove(channel);
            }
        }

        protected override IEnumerable<ICSObject> GetObjectsToCreate()
        {
            // All devices come first, then all channels.
            return Devices.Select(x => (ICSObject)x.Device).Concat(Channels.Select(x => x.Channel));
        }

        private string GetDeviceTitle(int deviceId)
        {
            // Null when no device in the wizard has that id.
            return Devices.FirstOrDefault(x => x.Device.Id == deviceId)?.DeviceName;
        }
    }
}
