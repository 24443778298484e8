/*
 * Drives the copy-device wizard. AddCopies clones the source device from Context a given number of
 * times. Each clone gets a new id, a folder and a unique title, plus clones of the source's
 * channels. Copies live as grid items in two binding lists, and any change to either list calls
 * Update. The base class creates what GetObjectsToCreate returns: all device copies followed by
 * all channel copies. Context must be set before AddCopies, since both the source and the target
 * folder come from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.Wizards.CopyDevices.Grids;

namespace Garvanex.Shell.Views.Wizards.CopyDevices
{
    /// <summary>
    /// The copy-device wizard: copies of the context's device (<see cref="ResourceContext.CopyFrom"/>),
    /// each with copies of its channels, edited in the grid pages and created together on OK.
    /// </summary>
    public class CopyMultipleDeviceViewModel : MultipleDevicesWizardViewModel
    {
        /// <summary>
        /// Both validators are shared by every row. Their rules are added in the constructor, so
        /// rows that AddCopies builds later are checked against them.
        /// </summary>
        private readonly Validator<DeviceGridItem> _deviceValidator = new Validator<DeviceGridItem>();
        private readonly Validator<ChannelGridItem> _channelValidator = new Validator<ChannelGridItem>();

        public CopyMultipleDeviceViewModel()
        {
            Caption = Resources.CopyMultipleDeviceViewModel_Caption;

            // Each rule names the property it marks, the check to run, and the message shown when
            // the check fails.
            _deviceValidator.AddRule(x => x.DeviceName, x => !string.IsNullOrWhiteSpace(x.DeviceName), x => Resources.MultipleDeviceViewModel_DeviceNameRequired);
            // Only a network device is reached through a host.
            _deviceValidator.AddRule(x => x.Host, x => !x.IsNetworkDevice || !string.IsNullOrWhiteSpace(x.Host), x => Resources.MultipleDeviceViewModel_HostRequired);
            _channelValidator.AddRule(x => x.ChannelName, x => !string.IsNullOrWhiteSpace(x.ChannelName), x => Resources.MultipleDeviceViewModel_ChannelNameRequired);

            // Adding or removing any row calls Update, so the wizard re-evaluates itself whenever
            // either list changes.
            DeviceGridItems.ListChanged += (s, e) => Update();
            ChannelGridItems.ListChanged += (s, e) => Update();
        }

        public ResourceContext Context { get; set; }

        /// <summary>
        /// The device copied, or null when the context names none.
        /// </summary>
        public Device SourceDevice => Context?.CopyFrom as Device;

        public BindingList<DeviceGridItem> DeviceGridItems { get; } = new BindingList<DeviceGridItem>();

        public BindingList<ChannelGridItem> ChannelGridItems { get; } = new BindingList<ChannelGridItem>();

        public DevicesGridViewModel DevicesGridViewModel { get; set; }

        public ChannelsGridViewModel ChannelsGridViewModel { get; set; }

        /// <summary>
        /// There is something to create only while at least one device copy is listed; channel rows
        /// on their own do not count.
        /// </summary>
        protected override bool HasObjectsToCreate => DeviceGridItems.Count > 0;

        /// <summary>
        /// Adds <paramref name="count"/> copies of the source device, titled after it and made
        /// unique among the existing devices and the copies already in the wizard; each copy gets
        /// copies of the source's channels, titled after the copy.
        /// </summary>
        public void AddCopies(int count)
        {
            var source = SourceDevice;
            var reader = Globals.CurrentSession.DataReader;
            // Only the channels whose ParentId is the source's id are taken, ordered by Index so
            // the copies follow the source's channel order.
            var sourceChannels = reader.GetCache<DeviceChannel>().Values.Where(x => x.ParentId == source.Id).OrderBy(x => x.Index).ToList();
            // The model title is empty when the model is not in the cache. It is used only to
            // compose channel titles.
            var modelTitle = reader.GetCache<DeviceModelWrapper>().TryGetValue(source.ModelId, out var model) ? model.Title : string.Empty;

            // Copies already in the wizard are seeded into the set, so a second call to AddCopies
            // cannot reuse titles from the first.
            var added = new EntitySet();
            foreach (var item in DeviceGridItems)
            {
                added.Add(item.Device);
            }

            // The device cache is copied once, before the loop. Uniqueness among the new copies
            // themselves comes from added.
            var cache = reader.CopyCache(new[] { CSObjectTypes.Device });
            var uniqueStrings = new ResourceUniqueStringsManager { ResourceTitleUniquenssStrategy = new ResourceNamingStrategy() };
            for (var i = 0; i < count; i++)
            {
                var device = (Device)source.Clone();
                device.Id = Globals.CurrentSession.ObjectFactory.GetNextId();
                // The context's folder is used when it is set; when it is null, the copy stays in
                // the source's folder.
                device.FolderId = Context.FolderId ?? source.FolderId;
                // Each copy is put into added on the next line, so the next pass sees its title as
                // taken. Asking for three copies therefore gives three different titles.
                device.Title = uniqueStrings.GetUniqueValue<Device, string>(new IReadOnlyEntitySet[] { cache, added }, x => x.Title, source.Title, uniqueStrings.ResourceTitleUniquenssStrategy);
                added.Add(device);

                // The row is given the number of channels the source has.
                var deviceItem = new DeviceGridItem(_deviceValidator, device, sourceChannels.Count);
                DeviceGridItems.Add(deviceItem);
                deviceItem.Update();

                foreach (var sourceChannel in sourceChannels)
                {
                    var channel = (DeviceChannel)sourceChannel.Clone();
                    channel.Id = Globals.CurrentSession.ObjectFactory.GetNextId();
                    channel.ParentId = device.Id;
                    // Each channel copy gets a fresh SourceGuid as well as a fresh id, so it
                    // shares neither with the source channel.
                    channel.SourceGuid = Guid.NewGuid();
                    // Index + 1 gives a 1-based number, so index 0 becomes channel 1. The last
                    // argument is true only when the source has more than one channel.
                    channel.Title = CsObjectHelpers.ComposeDeviceChannelTitle(modelTitle, device.Title, channel.Index + 1, sourceChannels.Count > 1);
                    // A lookup is passed instead of the title, so the channel row reads its
                    // device's current name from DeviceGridItems through its parent id.
                    var channelItem = new ChannelGridItem(_channelValidator, channel, GetDeviceTitle);
                    ChannelGridItems.Add(channelItem);
                    channelItem.Update();
                }
            }
        }

        /// <summary>
        /// Takes the copies and their channels out of the wizard.
        /// </summary>
        public void RemoveDevices(IList<DeviceGridItem> devices)
        {
            // The argument is copied with ToList first, so passing DeviceGridItems itself does not
            // change the list being looped over while rows are removed.
            foreach (var item in devices.ToList())
            {
                // Channels are matched to the device by ParentId and removed before the device
                // itself. Each removal raises ListChanged and therefore calls Update.
                foreach (var channel in ChannelGridItems.Where(x => x.ParentId == item.Device.Id).ToList())
                {
                    ChannelGridItems.Remove(channel);
                }

                DeviceGridItems.Remove(item);
            }
        }

        protected override IEnumerable<ICSObject> GetObjectsToCreate()
        {
            // Devices are listed before channels, so every channel's parent comes ahead of it.
            return DeviceGridItems.Select(x => (ICSObject)x.Device).Concat(ChannelGridItems.Select(x => x.Channel));
        }

        private string GetDeviceTitle(int deviceId)
        {
            // Returns null when no listed copy has that id, for example after its device was
            // removed.
            return DeviceGridItems.FirstOrDefault(x => x.Device.Id == deviceId)?.DeviceName;
        }
    }
}
