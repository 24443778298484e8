/*
 * Holds a port number and whether that port is secure.
 */
namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Pages.DeviceParameters
{
    internal sealed class DevicePortOption
    {
        public DevicePortOption(int port, bool secure)
        {
            Port = port;
            Secure = secure;
        }

        public int Port { get; }

        public bool Secure { get; }
    }
}
