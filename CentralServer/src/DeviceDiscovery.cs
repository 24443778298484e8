using System;
using System.Collections.Generic;

namespace CentralServer
{
    // What a recording server's network device search reports about one device found.

    [Serializable]
    public class NetworkDevicesSearchDevice
    {
        public string Address { get; set; }

        public string HardwareId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Vendors the device may be from, by the answers it gave.
        /// </summary>
        public List<string> Vendors { get; set; } = new List<string>();

        /// <summary>
        /// The drivers that recognized the device, with what each found.
        /// </summary>
        public List<NetworkDevicesSearchDeviceModel> Models { get; set; } = new List<NetworkDevicesSearchDeviceModel>();
    }

    [Serializable]
    public class NetworkDevicesSearchDeviceModel
    {
        /// <summary>
        /// The driver, as in DeviceModel.DriverData.
        /// </summary>
        public string Driver { get; set; }

        public string ModelName { get; set; }

        public List<int> Ports { get; set; } = new List<int>();

        public List<int> SecurePorts { get; set; } = new List<int>();

        /// <summary>
        /// Credentials the device accepted.
        /// </summary>
        public List<NetworkDevicesSearchCredential> Credentials { get; set; } = new List<NetworkDevicesSearchCredential>();

        public List<NetworkDevicesSearchDeviceChannel> Channels { get; set; } = new List<NetworkDevicesSearchDeviceChannel>();
    }

    [Serializable]
    public class NetworkDevicesSearchCredential
    {
        public string User { get; set; }

        public string Password { get; set; }
    }

    [Serializable]
    public class NetworkDevicesSearchDeviceChannel
    {
        /// <summary>
        /// Zero-based channel of the device.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// What the driver needs to address the channel besides its index.
        /// </summary>
        public string IndexData { get; set; }
    }
}
