using System.Collections.Generic;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Device.Plugins
{
    /// <summary>
    /// Page of a device whose model has the ALPR ONVIF plugin: whether the plates the camera reads
    /// are taken as events. Kept in the device configuration under
    /// DeviceModelFeature.DeviceMobotixVaxAlprOnvifPlugin.
    /// </summary>
    public class MobotixVaxAlprOnvifPluginPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        private bool _isEnabled;

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetField2(ref _isEnabled, value);
        }

        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            configuration[DeviceModelFeature.DeviceMobotixVaxAlprOnvifPlugin] = new MobotixVaxAlprOnvifPluginConfiguration
            {
                IsEnabled = IsEnabled
            };
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var device = (CentralServer.Device)resource;
            var configuration = ConfigSerializer.Default.GetElement<MobotixVaxAlprOnvifPluginConfiguration>(device.Configuration, DeviceModelFeature.DeviceMobotixVaxAlprOnvifPlugin);
            IsEnabled = configuration?.IsEnabled ?? false;
            ResetChanges();
            UpdateState();
        }

        /// <summary>
        /// Nothing is written here; the setting leaves this page through IConfigurationMapUpdater.Update.
        /// </summary>
        public void Save(ICSObject resource, UpdateRequest request)
        {
        }
    }
}
