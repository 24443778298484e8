/*
 * Holds the RTSP paths of a device channel. Load reads them from the channel's serialized
 * configuration under the ChannelRstpDevice feature key. IConfigurationMapUpdater.Update writes
 * the current values back into a configuration map under that same key. Path and SubstreamPath are
 * change-tracked properties that the detail view binds to.
 */
using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public class RtspDeviceDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        private RstpDeviceConfiguration _configuration;
        private string _path;
        private ICSObject _resource;
        private string _substreamPath;

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string Path
        {
            get => _path;
            set => SetField2(ref _path, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public string SubstreamPath
        {
            get => _substreamPath;
            set => SetField2(ref _substreamPath, value);
        }

        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            // Replaces any existing entry under this key with a new object built only from the two
            // paths.
            configuration[DeviceModelFeature.ChannelRstpDevice] = new RstpDeviceConfiguration
            {
                Path = Path,
                SubstreamPath = SubstreamPath
            };
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            _resource = resource;

            var channel = (DeviceChannel)_resource;
            // If this yields null, the ?. accesses below leave both paths null.
            _configuration = ConfigSerializer.Default.GetElement<RstpDeviceConfiguration>(channel.ConfigurationData,
                                                                                           DeviceModelFeature.
                                                                                               ChannelRstpDevice);

            Path = _configuration?.Path;
            SubstreamPath = _configuration?.SubstreamPath;
            // Runs after the assignments so the loaded values become the baseline and do not count
            // as user edits.
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
        }
    }
}
