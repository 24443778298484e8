using CentralServer;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids
{
    /// <summary>
    /// What choosing a model for a found device sets: the discovered model entry of the same driver
    /// (null when discovery did not report that driver), the automatic title (null while the user's
    /// own title stands), and the login, port and secure flag discovery found.
    /// </summary>
    public class DeviceModelDerivedValues
    {
        public DeviceModelDerivedValues(NetworkDevicesSearchDeviceModel foundModel, string automaticDeviceTitle, string username, string password, int port, bool secure)
        {
            FoundModel = foundModel;
            AutomaticDeviceTitle = automaticDeviceTitle;
            Username = username;
            Password = password;
            Port = port;
            Secure = secure;
        }

        public NetworkDevicesSearchDeviceModel FoundModel { get; }

        public string AutomaticDeviceTitle { get; }

        public string Username { get; }

        public string Password { get; }

        public int Port { get; }

        public bool Secure { get; }
    }
}
