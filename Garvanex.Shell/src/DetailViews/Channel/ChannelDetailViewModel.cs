/*
 * Backs the detail page of a device channel. Load copies the channel's recording group ids,
 * storage ids, video-lost time, sub-stream storage types, replication streams, flags and a
 * proposed title into properties, then resets change tracking so those values become the baseline.
 * Save writes the tracked values back, but only when something changed. Each picker command opens
 * a recording-configuration or server-storage selector and then calls Update, because the ids it
 * sets raise no notice of their own. Replication streams are not written by Save; they go into the
 * configuration map through IConfigurationMapUpdater.Update, and only for the file-based
 * replication model.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Utils = Garvanex.Shell.Views.Common.Utils;
using VMSManagedDevices.Serialization;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public class ChannelDetailViewModel : ResourceDetailPageViewModel, IConfigurationMapUpdater
    {
        /// <summary>
        /// Passed to every storage picker; Load sets its Server to a stub that carries only the
        /// channel's ServerId.
        /// </summary>
        private readonly ResourceContext _resourceContext;

        private DeviceChannel.ChannelFlag _channelFlags;

        /// <summary>
        /// The same set Load falls back to when the channel's configuration data has no file-based
        /// replication element.
        /// </summary>
        private RecordingStreamTypes _replicationStreams = RecordingStreamTypes.MainStream |
                                                           RecordingStreamTypes.BoundingBox |
                                                           RecordingStreamTypes.MotionZones |
                                                           RecordingStreamTypes.Metadata |
                                                           RecordingStreamTypes.Fisheye |
                                                           RecordingStreamTypes.Idle;

        private ICSObject _resource;

        private RecordingStreamTypes _subStreamStorageStreamTypes;

        private int _videoLostTimeSeconds;

        public ChannelDetailViewModel() : base(true)
        {
            _resourceContext = new ResourceContext();

            // The range check applies only outside the file-based replication model. For example,
            // 500 seconds fails for a camera channel but passes for a file-based replication
            // channel.
            AddValidationRule(() => VideoLostTimeSeconds, () => this,
                              x => ModelId == BuiltInDeviceModels.FileBasedReplication ||
                                   ValidationHelpers.IsInRange(x.VideoLostTimeSeconds, 2, 300),
                              x => string.Format(Resources.Validation_FieldValueMustBeInRangeFormat, 2, 300),
                              ValidationSeverity.Resume);

            // Fails only for the file-based replication model when ReplicationStreams holds no
            // video stream; for every other model IsReplicationStreamsSelectionValid is true.
            AddValidationRule(() => IsReplicationStreamsSelectionValid, () => this,
                              x => x.IsReplicationStreamsSelectionValid,
                              x => Resources.GenericValidation_AtLeastOneVideoStreamMustBeSelectedForReplication_ErrorFormat,
                              ValidationSeverity.Resume);

            SelectRecordingConfigCommand = new HardCommand(ExecuteSelectRecordingConfigCommand, CanExecuteSelectRecordingConfigCommand);
            SelectSubstreamRecordingConfigCommand = new HardCommand(ExecuteSelectSubstreamRecordingConfigCommand, CanExecuteSelectSubstreamRecordingConfigCommand);

            SelectStorageCommand = new HardCommand(ExecuteSelectStorageCommand, CanExecuteSelectStorageCommand);
            SelectSubstreamStorageCommand = new HardCommand(ExecuteSelectSubstreamStorageCommand, CanExecuteSelectSubstreamStorageCommand);
            SelectEdgeStreamStorageCommand = new HardCommand(ExecuteSelectEdgeStreamStorageCommand, CanExecuteSelectEdgeStreamStorageCommand);

            SelectEdgeStreamRecordingConfigCommand = new HardCommand(ExecuteSelectEdgeStreamRecordingConfigCommand, CanExecuteSelectEdgeStreamRecordingConfigCommand);

            // The ids the pickers set are marked NotifyPropertyChanged(false) and set without a
            // notice; the refresh after each pick shows them.
            RegisterProperty((ChannelDetailViewModel x) => x.MainstreamRecordingConfigId);
            RegisterProperty((ChannelDetailViewModel x) => x.SubstreamRecordingConfigId);
            RegisterProperty((ChannelDetailViewModel x) => x.EdgeStreamRecordingConfigId);
            RegisterProperty((ChannelDetailViewModel x) => x.MainstreamStorageId);
            RegisterProperty((ChannelDetailViewModel x) => x.SubstreamStorageId);
            RegisterProperty((ChannelDetailViewModel x) => x.EdgeStreamStorageId);
            // The device title button follows the proposal, which is known only after the page has
            // loaded, and each title edit; the refresh after either shows it.
            RegisterProperty((ChannelDetailViewModel x) => x.IsDeviceTitleAvailable);
        }

        [NotifyPropertyChanged(false)]
        public int ModelId => ((DeviceChannel)_resource)?.DeviceModelId ?? 0;

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public RecordingStreamTypes ReplicationStreams
        {
            get => _replicationStreams;
            set
            {
                // SetField returns false for an equal value, so the validity notice is raised only
                // on a real change.
                if (!SetField(ref _replicationStreams, value)) return;
                OnPropertyChanged(nameof(IsReplicationStreamsSelectionValid));
            }
        }

        public bool IsReplicationStreamsSelectionValid => ModelId != BuiltInDeviceModels.FileBasedReplication || FileBasedReplicationConfiguration.HasVideoStream(ReplicationStreams);

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int EdgeStreamStorageId { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int MainstreamStorageId { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int SubstreamStorageId { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int MainstreamRecordingConfigId { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int SubstreamRecordingConfigId { get; private set; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool PassiveMode
        {
            get
            {
                return _channelFlags.HasFlag(DeviceChannel.ChannelFlag.PassiveMode);
            }
            set
            {
                // When the bit does not change, the linked flag and the view are left alone.
                var flags = _channelFlags.SetFlag(DeviceChannel.ChannelFlag.PassiveMode, value);
                if (flags == _channelFlags) return;
                _channelFlags = flags;
                // The service-connection bit follows passive mode both ways. From no flags,
                // setting PassiveMode to true gives PassiveMode, and this line then adds
                // KeepServiceConnection. The KeepServiceConnection setter also calls Update, so
                // the view can be refreshed twice.
                KeepServiceConnection = PassiveMode;
                Update();
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public bool KeepServiceConnection
        {
            get => _channelFlags.HasFlag(DeviceChannel.ChannelFlag.KeepServiceConnection);
            set
            {
                // Setting the bit it already has leaves the flags as they are and skips Update;
                // other bits in _channelFlags are kept.
                var flags = _channelFlags.SetFlag(DeviceChannel.ChannelFlag.KeepServiceConnection, value);
                if (flags == _channelFlags) return;
                _channelFlags = flags;
                Update();
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        [UsedImplicitly]
        public DeviceChannel.ChannelFlag SupportedChannelFlags
        {
            get
            {
                // Gives None unless the device model supports device recording and is neither
                // multi-sensor nor an IO box; only then are both passive mode and service
                // connection offered.
                var model = this.ChannelViewModel?.DeviceModel;
                if (model == null) return DeviceChannel.ChannelFlag.None;

                if (!model.Capabilities.HasFlag(DeviceModelCapabilities.DeviceRecording))
                    return DeviceChannel.ChannelFlag.None;

                if (model.Capabilities.HasFlag(DeviceModelCapabilities.MultipleSensors))
                    return DeviceChannel.ChannelFlag.None;

                if (model.Capabilities.HasFlag(DeviceModelCapabilities.IObox))
                    return DeviceChannel.ChannelFlag.None;

                return DeviceChannel.ChannelFlag.PassiveMode | DeviceChannel.ChannelFlag.KeepServiceConnection;
            }
        }

        /// <summary>
        /// A null parent gives null here; a parent of another type throws on the cast.
        /// </summary>
        public ChannelViewModel ChannelViewModel => (ChannelViewModel)ParentViewModel;

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int EdgeStreamRecordingConfigId { get; private set; }

        [NotifyPropertyChanged(false)]
        public bool IsDeviceTitleAvailable => !string.IsNullOrWhiteSpace(ProposedTitle) && this.ChannelViewModel.Device != null && IsTitleEditable && Title != ProposedTitle;

        [NotifyPropertyChanged(false)]
        public bool IsEdgeRecordingSupported
        {
            get
            {
                // Looks the model up in the central device-model cache by the device's ModelId
                // instead of using ChannelViewModel.DeviceModel; it returns false when there is no
                // device or the cache has no entry for that model.
                var channelViewModel = (ChannelViewModel)ParentViewModel;
                if (channelViewModel?.Device == null) return false;

                var deviceModels = Globals.CurrentSession
                                          .DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Central);
                var deviceModel = deviceModels.GetValueOrDefault(channelViewModel.Device.ModelId);
                if (deviceModel == null) return false;

                return deviceModel.Capabilities.HasFlag(DeviceModelCapabilities.UseEdgeRecording);
            }
        }

        [UsedImplicitly]
        [NotifyPropertyChanged(false)]
        public bool IsNew { get; private set; }

        [NotifyPropertyChanged(false)]
        public bool IsReplicationDevice => ChannelViewModel?.Device?.ConfigFlags.HasFlag(DeviceModelCapabilities.DeviceReplication) == true;

        [NotifyPropertyChanged(false)]
        public bool IsTitleEditable { get; private set; }

        [NotifyPropertyChanged(false)]
        public string ProposedTitle { get; private set; }

        public ICommand SelectEdgeStreamRecordingConfigCommand { get; }
        public ICommand SelectEdgeStreamStorageCommand { get; }

        public ICommand SelectRecordingConfigCommand { get; }
        public ICommand SelectStorageCommand { get; }

        public ICommand SelectSubstreamRecordingConfigCommand { get; }
        public ICommand SelectSubstreamStorageCommand { get; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string SourceGuid { get; private set; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int VideoLostTimeSeconds
        {
            get => _videoLostTimeSeconds;
            set => SetField(ref _videoLostTimeSeconds, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public RecordingStreamTypes SubStreamStorageStreamTypes
        {
            get => _subStreamStorageStreamTypes;
            set => SetField(ref _subStreamStorageStreamTypes, value);
        }

        protected override async void Load(IResource resource, ObjectResult response)
        {
            // The base load runs first; _resource is set next so that ModelId and the validation
            // rules see this channel while the fields below are filled.
            base.Load(resource, response);
            this._resource = resource;

            var channel = (DeviceChannel)_resource;

            MainstreamRecordingConfigId = channel.RecordingGroupId;
            SubstreamRecordingConfigId = channel.SubstreamRecordingGroupId;
            EdgeStreamRecordingConfigId = channel.EdgeStreamRecordingGroupId;

            MainstreamStorageId = channel.MainStorageId;
            SubstreamStorageId = channel.SubStreamStorageId;
            EdgeStreamStorageId = channel.EdgeStreamStorageId;

            VideoLostTimeSeconds = channel.VideoLostTime;
            // Format "D" gives 32 hex digits in 8-4-4-4-12 groups with hyphens, upper-cased here.
            SourceGuid = channel.SourceGuid.ToString("D").ToUpperInvariant();
            SubStreamStorageStreamTypes = channel.SubStreamStorageStreamTypes;

            var fileBasedReplicationConfiguration = ConfigSerializer.Default.GetElement<FileBasedReplicationConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelFileBasedReplication);
            // A missing replication element, or a null from GetReplicationStreamsOrDefault, falls
            // back to the same default set as the field initializer.
            ReplicationStreams = fileBasedReplicationConfiguration?.GetReplicationStreamsOrDefault() ?? RecordingStreamTypes.MainStream | RecordingStreamTypes.BoundingBox | RecordingStreamTypes.MotionZones | RecordingStreamTypes.Metadata | RecordingStreamTypes.Fisheye | RecordingStreamTypes.Idle;

            // The field is assigned directly so that the PassiveMode setter's link to
            // KeepServiceConnection does not change the stored flags on load.
            _channelFlags = channel.ChannelFlags;

            _resourceContext.Server = new CentralServer.Server { Id = channel.ServerId };

            // With no device the title is editable; a device whose config flags include
            // DeviceReplication locks it.
            IsTitleEditable = this.ChannelViewModel.Device == null || !this.ChannelViewModel.Device.ConfigFlags.HasFlag(DeviceModelCapabilities.DeviceReplication);

            // True for a negative channel id.
            IsNew = channel.Id < 0;

            // The proposal needs both the device and its model; without either it is null, which
            // keeps IsDeviceTitleAvailable false.
            ProposedTitle = this.ChannelViewModel is { Device: not null, DeviceModel: not null } channelViewModel
                                ? await GetProposedChannelTitle(channel, channelViewModel.DeviceModel.Title, channelViewModel.Device.Title, channelViewModel.DeviceModel.ChannelCount)
                                : null;

            // This runs after the awaited proposal, so every value set above, including
            // ProposedTitle, becomes the unchanged baseline and IsChanged stays false until the
            // user edits. Update then shows the properties that were set without a notice.
            ResetChanges();
            base.Update();
        }

        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            // Other models leave the configuration map untouched.
            if (ModelId != BuiltInDeviceModels.FileBasedReplication)
                return;

            // Writes the current replication streams into the file-based replication element
            // reached through GetOrCreate on the map.
            FileBasedReplicationConfiguration.GetOrCreate(configuration).SetReplicationStreams(ReplicationStreams);
        }

        protected override void Save(IResource resource, UpdateRequest request)
        {
            // With no tracked change, not even the base save runs, and the resource keeps its
            // values.
            if (!IsChanged)
                return;

            base.Save(resource, request);

            var channel = (DeviceChannel)resource;

            channel.RecordingGroupId = MainstreamRecordingConfigId;
            channel.SubstreamRecordingGroupId = SubstreamRecordingConfigId;
            channel.EdgeStreamRecordingGroupId = EdgeStreamRecordingConfigId;

            channel.MainStorageId = MainstreamStorageId;
            channel.SubStreamStorageId = SubstreamStorageId;
            channel.EdgeStreamStorageId = EdgeStreamStorageId;

            channel.VideoLostTime = VideoLostTimeSeconds;

            channel.SubStreamStorageStreamTypes = SubStreamStorageStreamTypes;

            // The whole flag set is written back, including any bits besides the two this page
            // exposes.
            channel.ChannelFlags = _channelFlags;
        }

        /// <summary>
        /// Each of the six can-execute checks returns true, so the picker commands are always
        /// enabled.
        /// </summary>
        private bool CanExecuteSelectEdgeStreamRecordingConfigCommand()
        {
            return true;
        }

        private bool CanExecuteSelectEdgeStreamStorageCommand()
        {
            return true;
        }

        private bool CanExecuteSelectRecordingConfigCommand()
        {
            return true;
        }

        private bool CanExecuteSelectStorageCommand()
        {
            return true;
        }

        private bool CanExecuteSelectSubstreamRecordingConfigCommand()
        {
            return true;
        }

        private bool CanExecuteSelectSubstreamStorageCommand()
        {
            return true;
        }

        private void ExecuteSelectEdgeStreamRecordingConfigCommand()
        {
            // The current id is passed by reference; when the picker returns true, resource holds
            // the chosen configuration.
            var resource = (IResource)new Resource { Id = EdgeStreamRecordingConfigId };
            if (Utils.SelectRecordingConfig(ref resource))
            {
                // The parent is asked only for a real change. If the parent sets Cancel, the
                // method returns before storing the id and before Update.
                if (EdgeStreamRecordingConfigId != resource.Id)
                {
                    var ev = new ResourceChangingEventArgs { Resource = resource };
                    ChannelViewModel.OnRecordingConfigurationChanging(ev);
                    if (ev.Cancel) return;
                }

                EdgeStreamRecordingConfigId = resource.Id;
            }

            // This also runs when the picker was dismissed, so the view is refreshed either way.
            Update();
        }

        private void ExecuteSelectEdgeStreamStorageCommand()
        {
            var storageId = EdgeStreamStorageId;
            // On success the picked storage id replaces the current one. Storage changes raise no
            // changing event, unlike recording configuration changes.
            if (Utils.SelectServerStorageId(ref storageId, _resourceContext, false, false))
            {
                EdgeStreamStorageId = storageId;
            }

            Update();
        }

        private void ExecuteSelectRecordingConfigCommand()
        {
            // Same flow as the edge-stream picker, applied to the main-stream recording
            // configuration id.
            var resource = (IResource)new Resource { Id = MainstreamRecordingConfigId };
            if (Utils.SelectRecordingConfig(ref resource))
            {
                if (MainstreamRecordingConfigId != resource.Id)
                {
                    var ev = new ResourceChangingEventArgs { Resource = resource };
                    ChannelViewModel.OnRecordingConfigurationChanging(ev);
                    if (ev.Cancel) return;
                }

                MainstreamRecordingConfigId = resource.Id;
            }

            Update();
        }

        private void ExecuteSelectStorageCommand()
        {
            // Same flow as the edge-stream storage picker, applied to the main-stream storage id.
            var storageId = MainstreamStorageId;
            if (Utils.SelectServerStorageId(ref storageId, _resourceContext, false, false))
            {
                MainstreamStorageId = storageId;
            }

            Update();
        }

        private void ExecuteSelectSubstreamRecordingConfigCommand()
        {
            // Same flow as the edge-stream picker, applied to the sub-stream recording
            // configuration id.
            var resource = (IResource)new Resource { Id = SubstreamRecordingConfigId };
            if (Utils.SelectRecordingConfig(ref resource))
            {
                if (SubstreamRecordingConfigId != resource.Id)
                {
                    var ev = new ResourceChangingEventArgs { Resource = resource };
                    ChannelViewModel.OnRecordingConfigurationChanging(ev);
                    if (ev.Cancel) return;
                }

                SubstreamRecordingConfigId = resource.Id;
            }

            Update();
        }

        private void ExecuteSelectSubstreamStorageCommand()
        {
            // Same flow as the edge-stream storage picker, applied to the sub-stream storage id.
            var storageId = SubstreamStorageId;
            if (Utils.SelectServerStorageId(ref storageId, _resourceContext, false, false))
            {
                SubstreamStorageId = storageId;
            }

            Update();
        }

        /// <summary>
        /// Builds a title from the model title, device title and 1-based channel number, then makes
        /// it unique among the central device channels through the naming strategy. The work runs
        /// on the thread pool so that the async Load does not block while it scans the cache.
        /// </summary>
        private async Task<string> GetProposedChannelTitle(DeviceChannel channel, string devicemodelTitle, string deviceTitle, int count)
        {
            return await Task.Run(
                () =>
                {
                    var resourceUniqueStringsManager = new ResourceUniqueStringsManager() { ResourceTitleUniquenssStrategy = new ResourceNamingStrategy() };
                    var entities = Globals.CurrentSession.DataReader.CopyCache(new[] { CSObjectTypes.DeviceChannel }, DatabaseType.Central);
                    // This channel's own entry is removed so that its current title is not counted
                    // as a clash with itself.
                    entities.GetEntityMap<DeviceChannel>().Remove(channel.Id);
                    // The number is Index + 1, and the last argument is true when the index is
                    // above 0 or the model has more than one channel. For example, index 0 with
                    // count 1 passes 1 and false, while index 2 passes 3 and true.
                    var resourceTitle = resourceUniqueStringsManager.GetUniqueValue<DeviceChannel, string>(new[] { entities }, nameof(DeviceChannel.Title), CsObjectHelpers.ComposeDeviceChannelTitle(devicemodelTitle, deviceTitle, channel.Index + 1, channel.Index > 0 || count > 1),
                                                                                                           resourceUniqueStringsManager.ResourceTitleUniquenssStrategy);
                    return resourceTitle;
                });
        }
    }
}
