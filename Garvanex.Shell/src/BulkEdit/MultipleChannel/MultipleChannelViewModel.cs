using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.BulkEdit.Channel;
using Garvanex.Shell.Views.BulkEdit.MultipleChannel.Grids;
using Garvanex.Views.Grids;
using Newtonsoft.Json.Linq;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel
{
    /// <summary>
    /// The channel bulk editor: the edited channels in a grid, and pages over the values they share
    /// (<see cref="BulkData"/>). Apply writes the values the pages changed (<see cref="SaveBulkData"/>,
    /// <see cref="SaveStreamConfiguration"/>) into every channel and sends them to the server.
    /// </summary>
    public class MultipleChannelViewModel : DialogViewModel
    {
        private readonly Validator<Wizards.ChannelGridItem> _validator = new Validator<Wizards.ChannelGridItem>();
        private MultipleChannelViewType _activeViewType = MultipleChannelViewType.None;

        public MultipleChannelViewModel()
        {
            Caption = Resources.MultipleChannelViewModel_Caption;
            ChannelsGridViewModel = new ChannelsGridViewModel(Channels);
            OkCommand = new HardCommand(ExecuteOkCommand, CanExecuteOkCommand);
            ApplyCommand = new HardCommand(() => Apply(), () => IsChanged && CanExecuteOkCommand());
            CancelCommand = new HardCommand(() => Close(false));
            RegisterGetIsChangedDelegate(() => ViewModelMap.Values.Any(x => x.IsChanged));
        }

        /// <summary>
        /// The edited channels were read: the pages show their shared values.
        /// </summary>
        public event EventHandler Loaded;

        /// <summary>
        /// The pages write their changed values into <see cref="SaveBulkData"/>.
        /// </summary>
        public event EventHandler Saving;

        public event EventHandler<ViewChangedEventArgs<MultipleChannelViewType>> ActiveViewChanged;

        public event EventHandler<ViewChangedEventArgs<MultipleChannelGridViewType>> ActiveGridViewChanged;

        public BindingList<ChannelsGridItem> Channels { get; } = new BindingList<ChannelsGridItem>();

        public ChannelsGridViewModel ChannelsGridViewModel { get; }

        public Dictionary<MultipleChannelGridViewType, IValidatableGridViewModel> GridViewModelMap { get; } = new Dictionary<MultipleChannelGridViewType, IValidatableGridViewModel>();

        public Dictionary<MultipleChannelViewType, ChangeableViewModel> ViewModelMap { get; } = new Dictionary<MultipleChannelViewType, ChangeableViewModel>();

        /// <summary>
        /// The values all edited channels share; null where they differ.
        /// </summary>
        public ChannelBulkData BulkData { get; private set; } = new ChannelBulkData();

        /// <summary>
        /// The values the pages changed; null where a value stays as it is.
        /// </summary>
        public ChannelBulkData SaveBulkData { get; private set; } = new ChannelBulkData();

        /// <summary>
        /// The main-stream settings the video configuration page changed; null members stay as they are.
        /// </summary>
        public VideoStreamConfiguration SaveStreamConfiguration { get; set; }

        public ICommand OkCommand { get; }

        public ICommand ApplyCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// The page shown; setting it shows the page and the channels grid beside it.
        /// </summary>
        public MultipleChannelViewType ActiveViewType
        {
            get => _activeViewType;
            set
            {
                if (_activeViewType == value)
                    return;

                _activeViewType = value;
                RaisePropertyChanged(nameof(ActiveViewType));
                ActiveViewChanged?.Invoke(this, new ViewChangedEventArgs<MultipleChannelViewType>(value));
                ActiveGridViewChanged?.Invoke(this, new ViewChangedEventArgs<MultipleChannelGridViewType>(MultipleChannelGridViewType.Channel));
            }
        }

        /// <summary>
        /// Loads the channels to edit and the values they share.
        /// </summary>
        public void Load(IList<DeviceChannel> channels)
        {
            var devices = Globals.CurrentSession.DataReader.GetCache<CentralServer.Device>();
            var models = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Configuration);
            DeviceModelWrapper GetModel(DeviceChannel x) =>
                devices.TryGetValue(x.ParentId, out var device) && models.TryGetValue(device.ModelId, out var model) ? model : null;

            Channels.Clear();
            foreach (var channel in channels)
            {
                var model = GetModel(channel);
                Channels.Add(new ChannelsGridItem(_validator, channel, x => devices.TryGetValue(x, out var device) ? device.Title : null,
                    model?.DataDictionary?.ContainsKey(DeviceModelFeature.ChannelOnvif) == true));
            }

            var capabilities = channels.Select(x => GetModel(x)?.Capabilities ?? DeviceModelCapabilities.None).ToList();
            BulkData = new ChannelBulkData
            {
                ServerId = GetCommonValue(channels, x => (int?)x.ServerId),
                RecordingGroupId = GetCommonValue(channels, x => (int?)x.RecordingGroupId),
                MainStorageId = GetCommonValue(channels, x => (int?)x.MainStorageId),
                SubstreamRecordingGroupId = GetCommonValue(channels, x => (int?)x.SubstreamRecordingGroupId),
                SubStreamStorageId = GetCommonValue(channels, x => (int?)x.SubStreamStorageId),
                EdgeStreamRecordingGroupId = GetCommonValue(channels, x => (int?)x.EdgeStreamRecordingGroupId),
                EdgeStreamStorageId = GetCommonValue(channels, x => (int?)x.EdgeStreamStorageId),
                VideoLostTime = GetCommonValue(channels, x => (int?)x.VideoLostTime),
                MDMode = GetCommonValue(channels, x => (MotionDetectorModes?)x.MDMode),
                MDModeUpdate = GetUpdateMode(GetCommonValue(channels, x => (MotionDetectorModes?)x.MDMode), GetCommonValue(channels, x => (bool?)x.MDUseLowResolutionStream)),
                MDMinimalFrameInterval = GetCommonValue(channels, x => (int?)x.MDMinimalFrameInterval),
                MDSensitivity = GetCommonValue(channels, x => (int?)x.MDSensitivity),
                MDUseLowResolutionStream = GetCommonValue(channels, x => (bool?)x.MDUseLowResolutionStream),
                SameCapabilities = capabilities.Aggregate(capabilities.Count > 0 ? ~DeviceModelCapabilities.None : DeviceModelCapabilities.None, (x, y) => x & y),
                Capabilities = capabilities.Aggregate(DeviceModelCapabilities.None, (x, y) => x | y),
                Count = channels.Count
            };
            SaveBulkData = new ChannelBulkData();
            SaveStreamConfiguration = null;
            Loaded?.Invoke(this, EventArgs.Empty);
            foreach (var page in ViewModelMap.Values)
            {
                page.StateChanged -= Page_StateChanged;
                page.StateChanged += Page_StateChanged;
            }
            Update();
        }

        /// <summary>
        /// Writes the changed values into a copy of each channel and sends the copies to the server;
        /// false keeps the dialog open.
        /// </summary>
        public bool Apply()
        {
            if (!ViewModelMap.Values.All(x => x.EnsureIsValid()))
                return false;

            SaveBulkData = new ChannelBulkData();
            SaveStreamConfiguration = null;
            Saving?.Invoke(this, EventArgs.Empty);

            var request = new UpdateRequest();
            var copies = Channels.Select(x => (x.Channel.CloneEx(), x.HasVideoConfiguration)).ToList();
            foreach (var (copy, hasVideoConfiguration) in copies)
            {
                ApplyBulkData(copy, SaveBulkData);
                if (hasVideoConfiguration && SaveStreamConfiguration != null)
                    ApplyStreamConfiguration(copy, SaveStreamConfiguration);
                request.UpdateRequestObjects.Add(copy.ToUpdateRequestObject());
            }

            var result = Utils.UpdateObjects(request);
            if (result == null || result.ErrorCode != UpdateResult.ResultCode.NoError)
                return false;

            // The server took the changes, so a later Cancel still reports them to the table.
            Result.IsSuccess = true;
            KeepCancelButtonResult = true;
            Load(copies.Select(x => x.Item1).ToList());
            return true;
        }

        /// <summary>
        /// Writes the set values of the bulk data into the channel.
        /// </summary>
        public static void ApplyBulkData(DeviceChannel channel, ChannelBulkData data)
        {
            channel.RecordingGroupId = data.RecordingGroupId ?? channel.RecordingGroupId;
            channel.MainStorageId = data.MainStorageId ?? channel.MainStorageId;
            channel.SubstreamRecordingGroupId = data.SubstreamRecordingGroupId ?? channel.SubstreamRecordingGroupId;
            channel.SubStreamStorageId = data.SubStreamStorageId ?? channel.SubStreamStorageId;
            channel.EdgeStreamRecordingGroupId = data.EdgeStreamRecordingGroupId ?? channel.EdgeStreamRecordingGroupId;
            channel.EdgeStreamStorageId = data.EdgeStreamStorageId ?? channel.EdgeStreamStorageId;
            channel.VideoLostTime = data.VideoLostTime ?? channel.VideoLostTime;
            channel.MDMode = GetMotionDetectorMode(data.MDModeUpdate) ?? channel.MDMode;
            channel.MDMinimalFrameInterval = data.MDMinimalFrameInterval ?? channel.MDMinimalFrameInterval;
            channel.MDSensitivity = data.MDSensitivity ?? channel.MDSensitivity;
            channel.MDUseLowResolutionStream = data.MDUseLowResolutionStream ?? channel.MDUseLowResolutionStream;
        }

        /// <summary>
        /// The bulk choice that stands for the detector mode all channels share (the server detector works
        /// for performance on the low-resolution stream); null, shown as Differs, when they differ.
        /// </summary>
        private static MotionDetectorUpdateMode? GetUpdateMode(MotionDetectorModes? mode, bool? lowResolution)
        {
            switch (mode)
            {
                case MotionDetectorModes.Off:
                    return MotionDetectorUpdateMode.Disabled;
                case MotionDetectorModes.Device:
                    return MotionDetectorUpdateMode.Hardware;
                case MotionDetectorModes.Server when lowResolution.HasValue:
                    return lowResolution.Value ? MotionDetectorUpdateMode.SoftwareHighPerformance : MotionDetectorUpdateMode.SoftwareHighAccuracy;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The detector mode a bulk choice gives a channel; null leaves the channel's mode.
        /// </summary>
        private static MotionDetectorModes? GetMotionDetectorMode(MotionDetectorUpdateMode? mode)
        {
            switch (mode)
            {
                case MotionDetectorUpdateMode.Disabled:
                    return MotionDetectorModes.Off;
                case MotionDetectorUpdateMode.Hardware:
                case MotionDetectorUpdateMode.HardwareOrSoftwareHighPerformance:
                case MotionDetectorUpdateMode.HardwareOrSoftwareHighAccuracy:
                    return MotionDetectorModes.Device;
                case MotionDetectorUpdateMode.SoftwareHighPerformance:
                case MotionDetectorUpdateMode.SoftwareHighAccuracy:
                    return MotionDetectorModes.Server;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes the set members into the channel's main-stream settings, keeping its other settings.
        /// </summary>
        private static void ApplyStreamConfiguration(DeviceChannel channel, VideoStreamConfiguration changes)
        {
            var map = string.IsNullOrEmpty(channel.ConfigurationData) ? new JObject() : JObject.Parse(channel.ConfigurationData);
            var configuration = ConfigSerializer.Default.GetElement<OnvifConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelOnvif) ?? new OnvifConfiguration();
            var stream = configuration.MainStreamConfiguration ?? new VideoStreamConfiguration();
            stream.Profile = changes.Profile ?? stream.Profile;
            stream.Encoding = changes.Encoding ?? stream.Encoding;
            stream.Resolution = changes.Resolution ?? stream.Resolution;
            stream.FrameRate = changes.FrameRate ?? stream.FrameRate;
            stream.Bitrate = changes.Bitrate ?? stream.Bitrate;
            stream.BitrateMode = changes.BitrateMode ?? stream.BitrateMode;
            stream.Quality = changes.Quality ?? stream.Quality;
            stream.GovLength = changes.GovLength ?? stream.GovLength;
            configuration.MainStreamConfiguration = stream;
            var elements = map.Properties().ToDictionary(x => x.Name, x => (object)x.Value);
            elements[DeviceModelFeature.ChannelOnvif] = configuration;
            channel.ConfigurationData = ConfigSerializer.Default.Serialize(elements);
        }

        private bool CanExecuteOkCommand()
        {
            // The view maps the None grid to no view model.
            return GridViewModelMap.Values.All(x => x == null || x.IsValid);
        }

        private void ExecuteOkCommand()
        {
            if (!IsChanged || Apply())
                Close(true);
        }

        private void Page_StateChanged(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// The value every channel has; the default (null) when they differ or there are none.
        /// </summary>
        private static T GetCommonValue<T>(IList<DeviceChannel> channels, Func<DeviceChannel, T> getValue)
        {
            if (channels.Count == 0)
                return default;

            var first = getValue(channels[0]);
            return channels.Skip(1).All(x => EqualityComparer<T>.Default.Equals(getValue(x), first)) ? first : default;
        }
    }
}
