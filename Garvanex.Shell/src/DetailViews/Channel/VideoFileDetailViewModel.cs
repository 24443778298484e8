using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Properties;
using Garvanex.Infrastructure.Bindings;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Video file page of a channel: the file the channel plays and whether it plays in a loop.
    /// Kept in the channel's configuration data under DeviceModelFeature.ChannelVideoFile.
    /// </summary>
    public class VideoFileDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        private string _path;
        private bool _loop;

        public VideoFileDetailViewModel()
        {
            AddValidationRule(() => Path, () => this, x => !string.IsNullOrWhiteSpace(x.Path),
                x => Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat);
        }

        /// <summary>
        /// Path of the file on the recording server.
        /// </summary>
        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Path
        {
            get => _path;
            set => SetField2(ref _path, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool Loop
        {
            get => _loop;
            set => SetField2(ref _loop, value);
        }

        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            configuration[DeviceModelFeature.ChannelVideoFile] = new VideoFileConfiguration
            {
                Path = Path?.Trim(),
                Loop = Loop
            };
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // Throws InvalidCastException if the resource is not a DeviceChannel.
            var channel = (DeviceChannel)resource;
            var configuration = ConfigSerializer.Default.GetElement<VideoFileConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelVideoFile);
            Path = configuration?.Path;
            Loop = configuration?.Loop ?? false;
            ResetChanges();
            UpdateState();
        }

        /// <summary>
        /// Nothing is written here; the settings leave this page through IConfigurationMapUpdater.Update.
        /// </summary>
        public void Save(ICSObject resource, UpdateRequest request)
        {
        }
    }
}
