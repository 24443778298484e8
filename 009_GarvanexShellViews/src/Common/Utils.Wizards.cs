using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Opens the device auto-discovery wizard; returns its result (with the counts of devices
        /// and channels added), or an unsuccessful one when the wizard was cancelled.
        /// </summary>
        public static DeviceAutoDiscoveryResult PerformDeviceAutodiscovery()
        {
            using (var view = new DeviceAutoDiscoveryView())
            {
                return DialogUtils.ShowDialogView(view) as DeviceAutoDiscoveryResult ?? new DeviceAutoDiscoveryResult();
            }
        }
    }
}
