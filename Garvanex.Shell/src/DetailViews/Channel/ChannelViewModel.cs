using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using VMSManagedDevices.Serialization;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// A recording configuration about to be chosen for the channel; a handler may refuse it.
    /// </summary>
    public class ResourceChangingEventArgs : CancelEventArgs
    {
        public IResource Resource { get; set; }
    }

    /// <summary>
    /// The read of the channel's configuration options from its device driver has started.
    /// </summary>
    public class ConfigurationReadTaskEventArgs : EventArgs
    {
        public ConfigurationReadTaskEventArgs(Task<ChannelConfigurationDefinitions> task, CancellationToken cancellationToken)
        {
            Task = task;
            CancellationToken = cancellationToken;
        }

        /// <summary>
        /// Completes with the options the driver offers for this channel (null when it offers none).
        /// </summary>
        public Task<ChannelConfigurationDefinitions> Task { get; }

        public CancellationToken CancellationToken { get; }
    }

    /// <summary>
    /// Dialog over one channel of a device. The pages shown follow the features of the device's
    /// model (RTSP, edge recording, ONVIF video, events, replication, ...). When a stored channel
    /// is loaded, the options of its driver are read from the server once, and every page that
    /// needs them takes them from <see cref="ConfigurationReadTaskStarted"/>.
    /// </summary>
    public class ChannelViewModel : ResourceViewModel<DeviceChannel>
    {
        public ChannelViewModel()
            : base(DatabaseType.Main)
        {
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
            RegisterFeaturePage(PageViewType.VideoConfiguration, DeviceModelFeature.ChannelOnvif);
            RegisterFeaturePage(PageViewType.ChannelRtspConfiguration, DeviceModelFeature.ChannelRtsp);
            RegisterFeaturePage(PageViewType.ChannelRtspDeviceConfiguration, DeviceModelFeature.ChannelRstpDevice);
            RegisterFeaturePage(PageViewType.ChannelEdgeConfiguration, DeviceModelFeature.ChannelEdge);
            RegisterFeaturePage(PageViewType.ChannelEventsConfiguration, DeviceModelFeature.ChannelEvents);
            RegisterFeaturePage(PageViewType.ChannelReplicationConfiguration, DeviceModelFeature.ChannelReplication);
            RegisterFeaturePage(PageViewType.FileBasedReplicationConfiguration, DeviceModelFeature.ChannelFileBasedReplication);
            RegisterFeaturePage(PageViewType.ChannelVideFileConfiguration, DeviceModelFeature.ChannelVideoFile);
            RegisterFeaturePage(PageViewType.ChannelWebPageConfiguration, DeviceModelFeature.ChannelWebPage);
            RegisterFeaturePage(PageViewType.ChannelVncPageConfiguration, DeviceModelFeature.ChannelVnc);
            // Pages every channel has, whatever the model.
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ChannelConfiguration));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.MotionDetector));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ChannelAudio));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ChannelInputs));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ChannelOutputs));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.VideoOverlays));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.DewarpConfiguration));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ChannelVcaConfiguration));
            PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ChannelDataSourceConfiguration));
        }

        /// <summary>
        /// The device the channel belongs to; null while unknown.
        /// </summary>
        public CentralServer.Device Device { get; private set; }

        /// <summary>
        /// The model of <see cref="Device"/>; null while unknown.
        /// </summary>
        public DeviceModelWrapper DeviceModel { get; private set; }

        /// <summary>
        /// Raised when the read of the driver's options for this channel starts.
        /// </summary>
        public event EventHandler<ConfigurationReadTaskEventArgs> ConfigurationReadTaskStarted;

        /// <summary>
        /// Raised before a page takes another recording configuration; a handler may cancel it.
        /// </summary>
        public event EventHandler<ResourceChangingEventArgs> RecordingConfigurationChanging;

        public void OnRecordingConfigurationChanging(ResourceChangingEventArgs e)
        {
            RecordingConfigurationChanging?.Invoke(this, e);
        }

        protected override void BeforeLoad()
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Device, CSObjectTypes.DeviceChannel, CSObjectTypes.ServerStorage }, DatabaseType.Main);
        }

        protected override void Load(DeviceChannel resource, ObjectResult response)
        {
            Device = resource.ParentId != 0
                ? Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Device>(resource.ParentId)
                : null;
            DeviceModel = Device != null && Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>().TryGetValue(Device.ModelId, out var model)
                ? model
                : null;
            // Page visibility depends on the model just found.
            UpdateModelInfos();
        }

        protected override void OnLoaded(DeviceChannel resource)
        {
            base.OnLoaded(resource);

            if (Device == null || resource.IsNew())
            {
                return;
            }

            var deviceId = Device.Id;
            var channelId = resource.Id;
            var cancellationToken = CancellationToken;
            var task = Globals.CurrentSession.DataManager.DoAsync(
                    x => x.GetDeviceConfigurationDefinitions(deviceId, DeviceConfigurationDefinitions.DefinitionFlags.Channels),
                    cancellationToken)
                .ContinueWith(t => t.Result?.Channels.FirstOrDefault(x => x.ChannelId == channelId), cancellationToken,
                    TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);

            ConfigurationReadTaskStarted?.Invoke(this, new ConfigurationReadTaskEventArgs(task, cancellationToken));
        }

        protected override void BeginSave(DeviceChannel resource, UpdateRequest request)
        {
            // The model pages write their settings into this map, as the device dialog's pages do.
            _configuration = new Dictionary<string, object>();
        }

        protected override void OnSavePage(IGarvanexPageViewModel page, DeviceChannel resource, UpdateRequest request)
        {
            (page as IConfigurationMapUpdater)?.Update(_configuration);
        }

        protected override void FinalizeSave(DeviceChannel resource, UpdateRequest request)
        {
            resource.ConfigurationData = _configuration.Any() ? ConfigSerializer.Default.Serialize(_configuration) : null;
        }

        private void RegisterFeaturePage(PageViewType pageViewType, string feature)
        {
            PageViewModelInfos.Register(new PageViewModelInfo(pageViewType)
            {
                IsVisibleDelegate = () => HasFeature(feature),
                IsLoadableDelegate = () => HasFeature(feature)
            });
        }

        private bool HasFeature(string feature)
        {
            return DeviceModel?.DataDictionary?.ContainsKey(feature) == true;
        }

        private IDictionary<string, object> _configuration;
    }
}
