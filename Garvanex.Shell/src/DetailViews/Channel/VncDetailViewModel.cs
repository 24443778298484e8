using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Properties;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// VNC (cross-link) page of a channel: the port of the VNC server and whether the operator may
    /// only watch. Kept in the channel's configuration data under DeviceModelFeature.ChannelVnc.
    /// </summary>
    public class VncDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        /// <summary>
        /// The port a VNC server listens on unless it is told otherwise.
        /// </summary>
        public const int DefaultPort = 5900;

        private int _port;
        private bool _viewOnly;

        public VncDetailViewModel()
        {
            AddValidationRule(() => Port, () => this, x => ValidationHelpers.IsValidPort(x.Port),
                x => Resources.GenericValidation_Field_NotValidPort_ErrorFormat);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int Port
        {
            get => _port;
            set => SetField2(ref _port, value);
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool ViewOnly
        {
            get => _viewOnly;
            set => SetField2(ref _viewOnly, value);
        }

        /// <summary>
        /// The standard port is stored as null, so a channel left at it follows the default.
        /// </summary>
        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            configuration[DeviceModelFeature.ChannelVnc] = new VncConfiguration
            {
                Port = Port == DefaultPort ? (int?)null : Port,
                ViewOnly = ViewOnly
            };
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // Throws InvalidCastException if the resource is not a DeviceChannel.
            var channel = (DeviceChannel)resource;
            var configuration = ConfigSerializer.Default.GetElement<VncConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelVnc);
            Port = configuration?.Port ?? DefaultPort;
            ViewOnly = configuration?.ViewOnly ?? false;
            // Loaded values are the baseline, not user edits.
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
