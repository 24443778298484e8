/*
 * Edits the edge settings of a device channel: four nullable flags, plus a port choice that is
 * stored as one nullable integer. Load reads the channel's stored edge configuration, spreads its
 * port over three properties through SetPort, then resets change tracking. Once attached to a
 * ChannelViewModel, every configuration read task it starts is awaited for the device's edge
 * options, whose defaults fill only settings still unset. The IConfigurationMapUpdater.Update
 * method writes the settings into the configuration map under the channel edge key, and two
 * validation rules hold the page until options arrive and check a custom port.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public class EdgeDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        private bool? _adjustTime;
        private EdgeConfiguration _configuration;
        private bool? _immediatePlay;
        private bool? _overridePort;
        private int? _port;
        private EdgePortOption _portOption;
        private bool? _rateControl;
        private ICSObject _resource;
        private bool? _trustTimestamp;

        public EdgeDetailViewModel()
        {
            // The port is checked only when options are known, the device has a port, OverridePort
            // is not false and Custom is selected. In that case Port must pass IsValidPort and be
            // above zero, so a null Port fails because null > 0 is false.
            AddValidationRule(() => Port, () => this, 
                x => EdgeConfigurationOptions == null || !EdgeConfigurationOptions.HasPort || OverridePort == false ||
                     PortOption != EdgePortOption.Custom || (ValidationHelpers.IsValidPort(Port.GetValueOrDefault()) && Port > 0),
                x => string.Format(Garvanex.Shell.Properties.Resources.GenericValidation_Field_NotValidPort_ErrorFormat));
            // The message is empty and the severity is a blocking warning, raised while no options
            // have been received.
            AddValidationRule(() => this,
                x => x.IsDataReceived, x => "", ValidationSeverity.BlockingWarning);
        }

        [NotifyPropertyChanged(false)]
        public bool IsDataReceived => EdgeConfigurationOptions != null;

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool? AdjustTime
        {
            get { return _adjustTime; }
            set { SetField(ref _adjustTime, value); }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool? OverridePort
        {
            get { return _overridePort; }
            set { SetField(ref _overridePort, value); }
        }

        [NotifyPropertyChanged(false)]
        public EdgeConfigurationOptions EdgeConfigurationOptions { get; private set; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool? RateControl
        {
            get { return _rateControl; }
            set { SetField(ref _rateControl, value); }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool? TrustTimestamp
        {
            get { return _trustTimestamp; }
            set { SetField(ref _trustTimestamp, value); }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool? ImmediatePlay
        {
            get { return _immediatePlay; }
            set { SetField(ref _immediatePlay, value); }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public EdgePortOption PortOption
        {
            get { return _portOption; }
            set { SetField(ref _portOption, value); }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int? Port
        {
            get { return _port; }
            set { SetField(ref _port, value); }
        }

        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            // A setting becomes null only when the options say the device lacks that feature.
            // While the options are still null, each comparison with false is false, so the
            // current value is kept.
            var edgeConfiguration = new EdgeConfiguration
            {
                RateControl = EdgeConfigurationOptions?.HasRateControl == false ? (bool?) null : RateControl,
                TrustTimestamp = EdgeConfigurationOptions?.HasTrustTimestamp == false ? (bool?) null : TrustTimestamp,
                AdjustTime = EdgeConfigurationOptions?.HasAdjustTime == false ? (bool?) null : AdjustTime,
                ImmediatePlay = EdgeConfigurationOptions?.HasImmediatePlay == false ? (bool?) null : ImmediatePlay,
                Port = EdgeConfigurationOptions?.HasPort == false ? (int?) null : GetPort()
            };

            // Any entry already under the channel edge key is overwritten.
            configuration[DeviceModelFeature.ChannelEdge] = edgeConfiguration;
        }

        protected override void OnParent(IGarvanexObjectViewModel viewModel)
        {
            base.OnParent(viewModel);
            var channelViewModel = viewModel as ChannelViewModel;
            if (channelViewModel == null)
            {
                return;
            }
            // The handler is added on each OnParent call with a ChannelViewModel, and every read
            // task that view model starts is handled.
            channelViewModel.ConfigurationReadTaskStarted += (o, e) =>
            {
                ReadConfigurationOptions(e.Task, e.CancellationToken);
            };
        }

        /// <summary>
        /// GetPort maps the port properties back to one number: 0 means the RTSP port, -1 means no
        /// override, a positive value is the custom port, and null means OverridePort is unset. For
        /// example, true with Custom and Port 8554 gives 8554, while Custom with Port null gives 0,
        /// the same as RTSP.
        /// </summary>
        private int? GetPort()
        {
            if (OverridePort == true)
            {
                switch (PortOption)
                {
                    case EdgePortOption.Rtsp:
                        return 0;
                    case EdgePortOption.Custom:
                        return Port ?? 0;
                    default:
                        return 0;
                }
            }
            if (OverridePort == false)
            {
                return -1;
            }
            return null;
        }

        private void LoadConfigurationOptions(EdgeConfigurationOptions options)
        {
            if (options == null)
            {
                return;
            }
            if (!AdjustTime.HasValue)
            {
                AdjustTime = options.DefaultEdgeConfiguration.AdjustTime;
            }
            if (!RateControl.HasValue)
            {
                RateControl = options.DefaultEdgeConfiguration.RateControl;
            }
            if (!TrustTimestamp.HasValue)
            {
                TrustTimestamp = options.DefaultEdgeConfiguration.TrustTimestamp;
            }
            if (!ImmediatePlay.HasValue)
            {
                ImmediatePlay = options.DefaultEdgeConfiguration.ImmediatePlay;
            }
            // SetPort always fills OverridePort, so the stored configuration, not the properties,
            // shows whether a port was loaded.
            if (_configuration == null || !_configuration.Port.HasValue)
            {
                SetPort(options.DefaultEdgeConfiguration.Port);
            }
        }

        /// <summary>
        /// Update runs in the finally block whether the options load or the operation is cancelled.
        /// </summary>
        private async void ReadConfigurationOptions(Task<ChannelConfigurationDefinitions> task, CancellationToken cancellationToken)
        {
            try
            {
                var definition = await task;
                // The token is checked after the await so that options arriving after cancellation
                // are not applied.
                cancellationToken.ThrowIfCancellationRequested();
                var options = ConfigSerializer.Default.GetElement<EdgeConfigurationOptions>(definition?.Configuration, DeviceModelFeature.ChannelEdge);
                EdgeConfigurationOptions = options;
                LoadConfigurationOptions(options);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                Update();
            }
        }

        /// <summary>
        /// SetPort is the inverse of GetPort. Null or 0 gives override on with RTSP, a negative
        /// value gives override off, and a positive value gives Custom with that port. For example,
        /// 8554 gives Custom and Port 8554, and null leads GetPort to return 0 later, not null.
        /// </summary>
        private void SetPort(int? port)
        {
            if (port.GetValueOrDefault() == 0)
            {
                OverridePort = true;
                PortOption = EdgePortOption.Rtsp;
                Port = null;
            }
            else if (port < 0)
            {
                OverridePort = false;
                PortOption = EdgePortOption.Rtsp;
                Port = null;
            }
            else
            {
                OverridePort = true;
                PortOption = EdgePortOption.Custom;
                Port = port;
            }
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            _resource = resource;
            // A resource that is not a DeviceChannel throws InvalidCastException here.
            var channel = (DeviceChannel) _resource;
            var configuration = ConfigSerializer.Default.GetElement<EdgeConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelEdge);
            _configuration = configuration;
            RateControl = configuration?.RateControl;
            TrustTimestamp = configuration?.TrustTimestamp;
            AdjustTime = configuration?.AdjustTime;
            ImmediatePlay = configuration?.ImmediatePlay;
            SetPort(configuration?.Port);

            // Tracked changes are cleared after the assignments above, so the loaded values are
            // not reported as edits.
            ResetChanges();
            Update();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
        }

        /// <summary>
        /// GetPort and SetPort translate between these values and the stored port number.
        /// </summary>
        public enum EdgePortOption
        {
            Rtsp,
            Custom
        }
    }
}
