/*
 * Holds the RTSP settings of one device channel for editing, checks them, and writes them back
 * into a configuration map. Load reads the stored RtspConfiguration from the channel's
 * configuration data into change-tracked properties, keeps it as _originalConfiguration, and marks
 * the loaded values as the baseline. Once the parent ChannelViewModel starts reading configuration
 * definitions, ReadConfigurationOptions waits for that task and extracts the
 * RtspConfigurationOptions. LoadConfigurationOptions then fills the stream-type lists, default
 * ports and capability flags, and re-derives option-gated values from _originalConfiguration.
 * IConfigurationMapUpdater.Update builds a new RtspConfiguration in which capabilities the options
 * do not report are written as null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    ///     Models the RTSP portion of the channel detail data.
    /// </summary>
    public class RtspDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        /// <summary>
        /// Standard RTSP port, used as DefaultPort until the options give one and again whenever
        /// the options are cleared.
        /// </summary>
        private const Int32 DefaultRtspPort = 554;
        private Boolean _addAcceptHeaderForDescribe;
        private RtspStreamType? _audioOutputStreamType;
        private Boolean _jpegDimensionOverflow;
        /// <summary>
        /// Stored configuration from the last Load; LoadConfigurationOptions uses its values ahead
        /// of the option defaults.
        /// </summary>
        private RtspConfiguration _originalConfiguration;
        private Boolean _overridePort;

        /// <summary>
        /// The user's explicit port; the Port getter only uses it while _overridePort is true.
        /// </summary>
        [TrackChanges]
        private Int32? _port;

        private Boolean _processRtpExtensionData;
        private CentralServer.ICSObject _resource;
        private RtspStreamType _rtspStreamType;
        private Boolean _useBasicAuth;
        private Boolean _usePortForDescribe;
        private Boolean _useRtsps;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RtspDetailViewModel" /> class.
        /// </summary>
        public RtspDetailViewModel()
        {
            // Checked only while the port is overridden; an override with no port entered is
            // tested as 0.
            AddValidationRule(() => Port, () => this, x => !OverridePort || ValidationHelpers.IsValidPort(_port ?? 0),
                x => string.Format(Resources.GenericValidation_Field_NotValidPort_ErrorFormat), ValidationSeverity.Error);

            // Passes while no options are known; after that, the selected stream type must be one
            // of the supported types.
            AddValidationRule(() => RtspStreamType, () => this,
                x =>
                    RtspConfigurationOptions == null || RtspStreamTypes.Any(s => s == RtspStreamType),
                x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat), ValidationSeverity.Error);

            // Also passes when the options list no audio output stream types, matching
            // GetRtspConfiguration, which then omits the value.
            AddValidationRule(() => AudioOutputStreamType, () => this,
                x =>
                    RtspConfigurationOptions == null || !HasAudioOutputStreamTypes || AudioOutputStreamTypes.Any(s => s == AudioOutputStreamType), x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat),
                ValidationSeverity.Error);

            // Raises a warning for as long as RtspConfigurationOptions is null, meaning the
            // definitions have not been read.
            AddValidationRule(
                () => this,
                x => x.IsDataReceived,
                x => "",
                ValidationSeverity.Warning);

            // Warns about unencrypted content when RTSPS is on and a video stream type other than
            // Off is chosen.
            AddValidationRule(() => RtspStreamType, () => this, x => ValidateSecuredRtsp(x.RtspStreamType), x => Resources.RtspDetailViewModel_Stream_contents_will_be_unencrypted,
                ValidationSeverity.Warning);

            AddValidationRule(() => AudioOutputStreamType, () => this, x => ValidateSecuredRtsp(x.AudioOutputStreamType), x => Resources.RtspDetailViewModel_Stream_contents_will_be_unencrypted,
                ValidationSeverity.Warning);

        }

        /// <summary>
        /// Gets a value indicating whether the channel configuration is known.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Boolean IsDataReceived => RtspConfigurationOptions != null;

        /// <summary>
        /// Gets or sets a value indicating whether the port have been overridden.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public Boolean OverridePort
        {
            get => _overridePort;
            set => SetField(ref _overridePort, value);
        }

        /// <summary>
        /// Gets or sets the RTSP port number.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Int32? Port
        {
            // Falls back to the secure default port when RTSPS is on, or to DefaultPort when it is
            // off. For example, with no override and RTSPS off, it returns 554 unless the options
            // set another default. With RTSPS on and no DefaultSecureRtspPort in the options, it
            // returns null.
            get => _overridePort ? _port ?? (_useRtsps ? DefaultSecureRtspPort : DefaultPort) : _useRtsps ? DefaultSecureRtspPort : DefaultPort;
            set => SetField(ref _port, value); 
        }

        /// <summary>
        ///     Gets the default port number.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Int32? DefaultPort { get; private set; } = DefaultRtspPort;

        /// <summary>
        ///     Gets the default Secure RTSP port number.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Int32? DefaultSecureRtspPort { get; private set; }

        /// <summary>
        /// Gets or sets the Audio Output Stream Type.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public RtspStreamType? AudioOutputStreamType
        {
            // Falls back from the explicit value to the options' default and then to TwoWayAudio,
            // so it returns a value even before options arrive.
            get => _audioOutputStreamType ?? (RtspConfigurationOptions?.DefaultAudioOutputStreamType ?? RtspStreamType.TwoWayAudio);
            set => SetField(ref _audioOutputStreamType, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether should use Basic Auth.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public Boolean UseBasicAuth
        {
            get => _useBasicAuth;
            set => SetField(ref _useBasicAuth, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether should use port for describing.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public Boolean UsePortForDescribe
        {
            get => _usePortForDescribe;
            set => SetField(ref _usePortForDescribe, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether should add accept header for describing.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public Boolean AddAcceptHeaderForDescribe
        {
            get => _addAcceptHeaderForDescribe;
            set => SetField(ref _addAcceptHeaderForDescribe, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether should process Rtp Extension data.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public Boolean ProcessRtpExtensionData
        {
            get => _processRtpExtensionData;
            set => SetField(ref _processRtpExtensionData, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether should support JPEG Dimension Overflow.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public Boolean JpegDimensionOverflow
        {
            get => _jpegDimensionOverflow;
            set => SetField(ref _jpegDimensionOverflow, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether should use RTSPS.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public Boolean UseRtsps
        {
            get => _useRtsps;
            set => SetField(ref _useRtsps, value);
        }

        /// <summary>
        /// Gets a value indicating whether configuration options contain JpegDimensionOverflow
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Boolean HasJpegDimensionOverflow { get; private set; }

        /// <summary>
        /// Gets a value indicating whether configuration options contain ProcessRtpExtensionData
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Boolean HasProcessRtpExtensionData { get; private set; }

        /// <summary>
        /// Gets a value indicating whether configuration options contain UsePortForDescribe
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Boolean HasUsePortForDescribe { get; private set; }

        /// <summary>
        /// Gets a value indicating whether configuration options contain AddAcceptHeaderForDescribe
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Boolean HasAddAcceptHeaderForDescribe { get; private set; }

        /// <summary>
        /// Gets a value indicating whether configuration options contain UseRtsps
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Boolean HasUseRtsps { get; private set; }

        /// <summary>
        /// Gets the RTSP configuration options.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public RtspConfigurationOptions RtspConfigurationOptions { get; private set; }

        /// <summary>
        /// Gets a value indicating whether there are RTSP Stream Types.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Boolean HasRtspStreamTypes => RtspStreamTypes.Any();

        /// <summary>
        /// Gets a value indicating whether there are Audio Output Stream Types.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public Boolean HasAudioOutputStreamTypes => AudioOutputStreamTypes.Any();

        /// <summary>
        /// Gets or sets the selected RtspStreamType.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public RtspStreamType RtspStreamType
        {
            get => _rtspStreamType;
            set => SetField(ref _rtspStreamType, value);
        }

        /// <summary>
        /// Gets the channel supported Stream Types.
        /// </summary>
        public BindingList<RtspStreamType> RtspStreamTypes { get; } = new BindingList<RtspStreamType>();

        /// <summary>
        /// Gets the supported audio output StreamTypes.
        /// </summary>
        public BindingList<RtspStreamType> AudioOutputStreamTypes { get; } = new BindingList<RtspStreamType>();

        private ChannelViewModel ChannelViewModel => (ChannelViewModel)ParentViewModel;

        /// <inheritdoc />
        void IConfigurationMapUpdater.Update(IDictionary<String, Object> configuration) =>
            configuration[DeviceModelFeature.ChannelRtsp] = GetRtspConfiguration();

        /// <summary>
        /// Returns true when RTSPS is off or the stream type is null or Off. Any other type with
        /// RTSPS on fails, which drives the two warning rules.
        /// </summary>
        private Boolean ValidateSecuredRtsp(RtspStreamType? rtspStreamType) =>
            !UseRtsps || ((rtspStreamType == null || rtspStreamType == RtspStreamType.Off) ? true : false);

        /// <inheritdoc />
        protected override void OnParent(IGarvanexObjectViewModel viewModel)
        {
            base.OnParent(viewModel);

            // A parent of any other type gets no subscription, so the options are never read and
            // IsDataReceived stays false.
            if (!(viewModel is ChannelViewModel channelViewModel))
            {
                return;
            }

            // Each configuration read started by the channel gets its own options load, together
            // with the cancellation token for that read.
            channelViewModel.ConfigurationReadTaskStarted +=
                (o, e) => ReadConfigurationOptions(e.Task, e.CancellationToken);
        }

        /// <summary>
        /// Only values the device reports as supported are written; the others are null. The port
        /// is written only when overridden. UseBasicAuth is written as true or null, so false is
        /// never stored explicitly.
        /// </summary>
        private RtspConfiguration GetRtspConfiguration() => new RtspConfiguration
        {
            Port = OverridePort ? Port : null,
            RtspStreamType = RtspStreamType,
            UseBasicAuth = UseBasicAuth ? true : (Boolean?)null,
            UsePortForDescribe = HasUsePortForDescribe ? UsePortForDescribe : (Boolean?)null,
            AddAcceptHeaderForDescribe = HasAddAcceptHeaderForDescribe ? AddAcceptHeaderForDescribe : (Boolean?)null,
            JpegDimensionOverflow = HasJpegDimensionOverflow ? JpegDimensionOverflow : (Boolean?)null,
            ProcessRtpExtensionData = HasProcessRtpExtensionData ? ProcessRtpExtensionData : (Boolean?)null,
            UseRtsps = HasUseRtsps ? UseRtsps : (Boolean?)null,
            AudioOutputStreamType = HasAudioOutputStreamTypes ? AudioOutputStreamType : (RtspStreamType?)null
        };

        /// <summary>
        /// Called after each options read. It applies device capabilities and defaults on top of
        /// values already loaded from the stored configuration.
        /// </summary>
        private void LoadConfigurationOptions(RtspConfigurationOptions options)
        {
            // With no options, the lists are emptied and the port defaults reset. Only the
            // describe-port, accept-header and RTSPS flags are cleared here.
            if (options == null)
            {
                RtspStreamTypes.Clear();
                AudioOutputStreamTypes.Clear();
                DefaultPort = DefaultRtspPort;
                DefaultSecureRtspPort = default;
                HasUsePortForDescribe = false;
                HasAddAcceptHeaderForDescribe = false;
                HasUseRtsps = false;
                return;
            }

            // A missing list in the options is treated as empty, so both binding lists are reset
            // and never left with stale entries.
            Garvanex.Infrastructure.Bindings.Helpers.Reset(RtspStreamTypes, options.SupportedRtspStreamTypes ?? Enumerable.Empty<RtspStreamType>());
            Garvanex.Infrastructure.Bindings.Helpers.Reset(AudioOutputStreamTypes, options.SupportedAudioOutputStreamTypes ?? Enumerable.Empty<RtspStreamType>());
            DefaultPort = options.DefaultPort ?? DefaultRtspPort;
            DefaultSecureRtspPort = options.DefaultSecureRtspPort;

            HasUsePortForDescribe = options.HasUsePortForDescribe;
            // The stored value wins, then the options' default, then false. When the capability is
            // absent the value is forced to false.
            UsePortForDescribe = options.HasUsePortForDescribe ? _originalConfiguration?.UsePortForDescribe ??
                                                                 options.DefaultUsePortForDescribe ?? false : false;

            HasAddAcceptHeaderForDescribe = options.HasAddAcceptHeaderForDescribe;
            // This value is set whether or not the capability is reported, and it defaults to true
            // rather than false.
            AddAcceptHeaderForDescribe = _originalConfiguration?.AddAcceptHeaderForDescribe ??
                                         options.DefaultAddAcceptHeaderForDescribe ?? true;

            HasProcessRtpExtensionData = options.HasProcessRtpExtensionData;
            ProcessRtpExtensionData = options.HasProcessRtpExtensionData ?
                _originalConfiguration?.ProcessRtpExtensionData ?? options.DefaultProcessRtpExtensionData ?? false : false;

            HasJpegDimensionOverflow = options.HasJpegDimensionOverflow;
            JpegDimensionOverflow = options.HasJpegDimensionOverflow ? _originalConfiguration?.JpegDimensionOverflow ??
                                                                       options.DefaultJpegDimensionOverflow ?? false : false;

            HasUseRtsps = options.HasUseRtsps;
            // The options give no RTSPS default, so only the stored value or false applies, and
            // false when unsupported.
            UseRtsps = options.HasUseRtsps ? _originalConfiguration?.UseRtsps ?? false : false;
        }

        /// <summary>
        /// Runs as a fire-and-forget handler. Property updates happen after the awaited task
        /// completes.
        /// </summary>
        private async void ReadConfigurationOptions(Task<CentralServer.ChannelConfigurationDefinitions> task, CancellationToken cancellationToken)
        {
            try
            {
                CentralServer.ChannelConfigurationDefinitions definitions = await task;

                // Discards the result if this read was cancelled after the task finished.
                cancellationToken.ThrowIfCancellationRequested();

                // A null definitions object passes a null configuration to GetElement.
                var options = ConfigSerializer.Default.GetElement<RtspConfigurationOptions>(
                    definitions?.Configuration,
                    DeviceModelFeature.ChannelRtsp);

                // Set before LoadConfigurationOptions so that the validation rules and
                // IsDataReceived see the new options.
                RtspConfigurationOptions = options;
                LoadConfigurationOptions(options);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Runs after success and after cancellation alike, so state is refreshed however
                // the read ends.
                Update();
            }
        }

        /// <inheritdoc />
        public void Load(CentralServer.ICSObject resource, CentralServer.ObjectResult response)
        {
            _resource = resource;

            // The resource must be a DeviceChannel; any other object makes the cast throw.
            var channel = (CentralServer.DeviceChannel)_resource;
            var configuration = ConfigSerializer.Default.GetElement<RtspConfiguration>(
                channel.ConfigurationData,
                DeviceModelFeature.ChannelRtsp);

            // Kept so that a later options load can restore the stored values instead of the
            // option defaults.
            _originalConfiguration = configuration;
            Port = configuration?.Port;
            // Derived from the stored port, so a configuration without a port shows the default
            // port with no override.
            OverridePort = configuration?.Port != null;
            UseRtsps = configuration?.UseRtsps ?? false;
            // A missing configuration selects the enum's default member.
            RtspStreamType = configuration?.RtspStreamType ?? default(RtspStreamType);
            // Left null when not stored, so the getter falls back to the options' default or
            // TwoWayAudio.
            AudioOutputStreamType = configuration?.AudioOutputStreamType;
            UseBasicAuth = configuration?.UseBasicAuth ?? false;
            UsePortForDescribe = configuration?.UsePortForDescribe ?? false;
            AddAcceptHeaderForDescribe = configuration?.AddAcceptHeaderForDescribe ?? true;
            JpegDimensionOverflow = configuration?.JpegDimensionOverflow ?? false;
            ProcessRtpExtensionData = configuration?.ProcessRtpExtensionData ?? false;

            // Makes the values just loaded the baseline for the tracked properties.
            ResetChanges();
            this.UpdateState();
        }

        /// <inheritdoc />
        public void Save(CentralServer.ICSObject resource, UpdateRequest request)
        {
        }
    }
}
