using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    /// <summary>
    /// Questions the device pages ask of a device model.
    /// </summary>
    public static class DeviceModelWrapperExtensions
    {
        /// <summary>
        /// Whether the model's devices are external sources, which identify themselves to the
        /// server by a generated code kept as their hardware identifier.
        /// </summary>
        public static bool IsExternalSource(this DeviceModelWrapper model)
        {
            return model.DriverData == @"ManagedDevices\ExternalSource";
        }
    }
}
