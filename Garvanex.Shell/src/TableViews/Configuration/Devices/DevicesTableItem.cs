using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Configuration.Devices
{
    /// <summary>
    ///     A row of the devices table: a device or a device group.
    /// </summary>
    public class DevicesTableItem : ResourceTableItem
    {
        public DevicesTableItem(Device device)
            : base(device)
        {
        }

        public DevicesTableItem(DeviceGroup group)
            : base(group)
        {
        }

        /// <summary>
        ///     The device of the row; null for a group.
        /// </summary>
        public Device Device => Resource as Device;

        /// <summary>
        ///     Whether the device replicates another system's device.
        /// </summary>
        public bool IsReplication => Device != null && Device.ConfigFlags.HasFlag(DeviceModelCapabilities.DeviceReplication);

        public string Host => Device?.Host;

        public int? Port => Device?.Port;
    }
}
