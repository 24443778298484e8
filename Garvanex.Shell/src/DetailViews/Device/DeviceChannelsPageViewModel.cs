using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    /// <summary>
    /// One channel of the device on the channels page: the channel object, whether it is created
    /// with the device, and the state it had when loaded (to tell whether it changed).
    /// </summary>
    public class DeviceChannelsListItem
    {
        private DeviceChannel _original;

        public DeviceChannelsListItem(DeviceChannel deviceChannel, bool isNew)
        {
            DeviceChannel = deviceChannel;
            IsNew = isNew;
            CaptureCurrentAsOriginal();
        }

        public DeviceChannel DeviceChannel { get; }

        public bool IsNew { get; }

        public int Number => (DeviceChannel?.Index ?? 0) + 1;

        public string Title
        {
            get => DeviceChannel?.Title;
            set => DeviceChannel.Title = value;
        }

        public bool Enabled
        {
            get => DeviceChannel?.Enabled ?? false;
            set => DeviceChannel.Enabled = value;
        }

        /// <summary>
        /// True for a new channel and for a stored one whose title, state or configuration differs
        /// from what was captured last.
        /// </summary>
        public bool IsChanged =>
            IsNew
            || DeviceChannel.Title != _original.Title
            || DeviceChannel.Enabled != _original.Enabled
            || DeviceChannel.ConfigurationData != _original.ConfigurationData;

        /// <summary>
        /// Takes the channel as it is now as its unchanged state (for example after a page filled
        /// its configuration for a new device).
        /// </summary>
        public void CaptureCurrentAsOriginal()
        {
            _original = DeviceChannel?.CloneEx();
        }
    }

    /// <summary>
    /// Channels page of the device dialog. A stored device lists its channels; a new device gets
    /// one channel per channel of the chosen model, titled after the device, which are created with
    /// it. Saving writes the new and the changed channels.
    /// </summary>
    public class DeviceChannelsPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private CentralServer.Device _device;
        private DeviceModelWrapper _builtForModel;
        private DeviceDetailViewModel _details;

        public DeviceChannelsPageViewModel()
        {
            Items = new BindingList<DeviceChannelsListItem>();
            Items.ListChanged += (s, e) => UpdateState();
            RegisterGetIsChangedDelegate(() => Items.Any(x => x.IsChanged));
        }

        public BindingList<DeviceChannelsListItem> Items { get; }

        public override void Initialize()
        {
            base.Initialize();
            // The channels of a new device follow the model chosen on the details page.
            _details = (ParentViewModel as DeviceViewModel)?.DeviceDetailViewModel;
            if (_details != null)
            {
                _details.Updating += Details_Updating;
            }
        }

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            request.RequestObjectType(CSObjectTypes.DeviceChannel);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            SuspendUpdates();
            _device = (CentralServer.Device)resource;
            Items.RaiseListChangedEvents = false;
            Items.Clear();
            _builtForModel = null;

            if (_device.IsNew())
            {
                BuildNewChannels(_details?.DeviceModel);
            }
            else
            {
                var channels = response?.GetCsObjects<DeviceChannel>()
                                   ?? Globals.CurrentSession.DataReader.GetCache<DeviceChannel>().Values;
                foreach (var channel in channels.Where(x => x.ParentId == _device.Id).OrderBy(x => x.Index))
                {
                    Items.Add(new DeviceChannelsListItem(channel.CloneEx(), false));
                }
            }

            Items.RaiseListChangedEvents = true;
            Items.ResetBindings();
            ResetChanges();
            ResumeUpdates(true);
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var device = (CentralServer.Device)resource;
            foreach (var item in Items.Where(x => x.IsChanged))
            {
                var channel = item.DeviceChannel.CloneEx();
                channel.ParentId = device.Id;
                channel.ServerId = device.ParentId;
                channel.FolderId = device.FolderId;
                request.UpdateRequestObjects.Add(channel.ToUpdateRequestObject());
            }
        }

        private void Details_Updating(object sender, EventArgs e)
        {
            if (_device == null || !_device.IsNew() || ReferenceEquals(_details.DeviceModel, _builtForModel))
            {
                return;
            }

            Items.RaiseListChangedEvents = false;
            Items.Clear();
            BuildNewChannels(_details.DeviceModel);
            Items.RaiseListChangedEvents = true;
            Items.ResetBindings();
        }

        private void BuildNewChannels(DeviceModelWrapper model)
        {
            _builtForModel = model;
            if (model == null)
            {
                return;
            }

            var count = Math.Max(1, model.ChannelCount);
            for (var index = 0; index < count; index++)
            {
                var channel = new DeviceChannel
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    ParentId = _device.Id,
                    ServerId = _device.ParentId,
                    Index = index,
                    ChannelNumber = index + 1,
                    Title = CsObjectHelpers.ComposeDeviceChannelTitle(model.Title, _device.Title, index + 1, count > 1)
                };
                Items.Add(new DeviceChannelsListItem(channel, true));
            }
        }
    }
}
