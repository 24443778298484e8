/*
 * Edits a channel's ONVIF video configuration through two sub-view-models, one for the main stream
 * and one for the substream. Load pulls the saved configuration out of the channel's configuration
 * data and pushes each stream's part into its sub-model. The allowed options arrive separately:
 * once this model is parented to a ChannelViewModel, each configuration read task that model
 * starts is awaited, and its options are handed to both sub-models.
 * IConfigurationMapUpdater.Update recombines the two streams into one element in the caller's map.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using CentralServer;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Threading;

using VMSManagedDevices.Serialization;
using DataStreamType = VMSManagedDevices.Serialization.StreamType;


namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public class VideoConfigurationMapViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        private VMSManagedDevices.Serialization.Data.OnvifConfiguration _configuration;
        private VMSManagedDevices.Serialization.Data.OnvifConfigurationOptions _onvifConfigurationOptions;
        private DeviceChannel _resource;

        private string _title;

        public VideoConfigurationMapViewModel()
		{
            RegisterSubModel(nameof(MainStreamConfigurationViewModel), MainStreamConfigurationViewModel = new StreamConfigurationViewModel(StreamType.Mainsteam));
            RegisterSubModel(nameof(SubStreamConfigurationViewModel), SubStreamConfigurationViewModel = new StreamConfigurationViewModel(StreamType.Substream));

            // Seeds the substream's allowed profiles from the main stream's initial Profile. Later
            // changes are followed through the PropertyChanged handler attached next.
            UpdateSubStreamAllowedProfiles();
            MainStreamConfigurationViewModel.PropertyChanged += MainStreamConfigurationViewModel_PropertyChanged;

            // Fails while IsDataReceived is false, that is, until ReadConfigurationOptions has
            // delivered options. In that state it carries the page-not-available message with
            // severity None.
            AddValidationRule(() => this,
                x => x.IsDataReceived,
                x => Properties.Resources.ThisPageIsNotAvailable_To_be_able_to_display_or_or_modify_this_page_it_must_be_supported_by_the_device,
                ValidationSeverity.None);

            // Reports an error only when options are loaded, the substream profile is non-empty,
            // and it equals the main stream's profile, for example when both are "P1". A null or
            // empty substream profile always passes.
            SubStreamConfigurationViewModel.AddValidationRule(
                () => SubStreamConfigurationViewModel.Profile,
                () => this,
                x => OnvifConfigurationOptions is null
                    || String.IsNullOrEmpty(SubStreamConfigurationViewModel.Profile)
                    || MainStreamConfigurationViewModel.Profile != SubStreamConfigurationViewModel.Profile,
                x => String.Format(Properties.Resources.VideoConfigurationMapViewModel_Substream_profile_must_be_different_from_main_stream_profile_format),
                ValidationSeverity.Error);
        }

        [NotifyPropertyChanged(notify: false)]
        public bool IsDataReceived => _onvifConfigurationOptions != null;

        [NotifyPropertyChanged(notify: false)]
        [TrackChanges]
        public string Title
        {
            get => _title;
            set => SetField2(ref _title, value);
        }

        [TrackChanges(TrackChangesDetectionOptions.TrackSubModelChanges)]
        public StreamConfigurationViewModel MainStreamConfigurationViewModel { get; private set; }

        [TrackChanges(TrackChangesDetectionOptions.TrackSubModelChanges)]
        public StreamConfigurationViewModel SubStreamConfigurationViewModel { get; private set; }

        /// <summary>
        /// Set in ReadConfigurationOptions just before LoadConfigurationOptions runs, so the
        /// substream profile rule treats null here as nothing loaded yet.
        /// </summary>
        [NotifyPropertyChanged(notify: false)]
        public VMSManagedDevices.Serialization.Data.OnvifConfigurationOptions OnvifConfigurationOptions { get; private set; }

        /// <summary>
        /// Replaces any existing ChannelOnvif entry in the map with a configuration built fresh
        /// from both sub-models' current values.
        /// </summary>
        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            var configData = GetDeviceChannelConfigurationData();

            configuration[Garvanex.Data.DeviceModelFeature.ChannelOnvif] = configData;
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // The cast throws if the resource is not a DeviceChannel.
            _resource = (DeviceChannel)resource;

            ResetChanges();
            Update();
            var onvifChannelConfigs = ConfigSerializer.Default.GetElement<VMSManagedDevices.Serialization.Data.OnvifConfiguration>(_resource.ConfigurationData, Garvanex.Data.DeviceModelFeature.ChannelOnvif);

            // When the channel data has no ChannelOnvif element, LoadConfiguration is skipped and
            // both sub-models keep whatever values they already held.
            if(onvifChannelConfigs != null)
                LoadConfiguration(onvifChannelConfigs);
            ResetChanges();
            
            this.NotifyProperties(true);
            Update();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            
        }

        protected override void OnParent(IGarvanexObjectViewModel viewModel)
        {
            base.OnParent(viewModel);

            var channelViewModel = viewModel as ChannelViewModel;

            if (channelViewModel == null)
                return;

            // Each read the parent starts reloads the options. With a parent of any other type,
            // nothing calls ReadConfigurationOptions, so IsDataReceived stays false.
            channelViewModel.ConfigurationReadTaskStarted += (o, e) =>
            {
                ReadConfigurationOptions(e.Task, e.CancellationToken);
            };
        }

        private VMSManagedDevices.Serialization.Data.OnvifConfiguration GetDeviceChannelConfigurationData()
        {
            return new VMSManagedDevices.Serialization.Data.OnvifConfiguration
            {
                MainStreamConfiguration = MainStreamConfigurationViewModel.GetVideoStreamConfiguration(),
                SubStreamConfiguration = SubStreamConfigurationViewModel.GetVideoStreamConfiguration(),
            };
        }

        private void LoadConfiguration(VMSManagedDevices.Serialization.Data.OnvifConfiguration config)
        {
            _configuration = config;

            MainStreamConfigurationViewModel.SetVideoStreamConfiguration(_configuration?.MainStreamConfiguration);
            SubStreamConfigurationViewModel.SetVideoStreamConfiguration(_configuration?.SubStreamConfiguration);
        }

        private void LoadConfigurationOptions(VMSManagedDevices.Serialization.Data.OnvifConfigurationOptions onvifConfigurationOptions)
        {
            _onvifConfigurationOptions = onvifConfigurationOptions;

            MainStreamConfigurationViewModel.SetVideoSourceConfiguration(_onvifConfigurationOptions);
            SubStreamConfigurationViewModel.SetVideoSourceConfiguration(_onvifConfigurationOptions);

            // Some properties depend on whether we know the configuration options.
            Update();
        }

        /// <summary>
        /// Runs as async void from the event handler. Cancellation is checked only after the task
        /// completes; a cancelled read then skips both the property and the sub-models, leaving
        /// previously loaded options in place. Update in the finally block runs in every outcome.
        /// </summary>
        private async void ReadConfigurationOptions(Task<ChannelConfigurationDefinitions> task, CancellationToken cancellationToken)
        {
			try
			{
				var resource = await task;
				cancellationToken.ThrowIfCancellationRequested();

				var onvifConfigurationOptions = ConfigSerializer.Default.GetElement<VMSManagedDevices.Serialization.Data.OnvifConfigurationOptions>(resource?.Configuration, Garvanex.Data.DeviceModelFeature.ChannelOnvif);
				OnvifConfigurationOptions = onvifConfigurationOptions;
				LoadConfigurationOptions(onvifConfigurationOptions);
			}
			catch(OperationCanceledException)
			{
                
			}
			finally
			{
				Update();
			}
			
        }

        private void MainStreamConfigurationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the main stream's Profile matters here; other property changes are ignored.
            if (e.PropertyName == nameof(StreamConfigurationViewModel.Profile))
                UpdateSubStreamAllowedProfiles();
        }

        private void UpdateSubStreamAllowedProfiles()
        {
            // With no main Profile, the substream is limited to null or "". Once the main stream
            // has a profile, for example "P1", null is passed instead.
            SubStreamConfigurationViewModel.SetAllowedProfiles(MainStreamConfigurationViewModel.Profile == null ? new List<string>() { null, "", } : null);
        }
    }
}
