namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery
{
    /// <summary>Grids of the device auto-discovery wizard.</summary>
    public enum DeviceAutoDiscoveryGridViewType
    {
        DiscoveredDevices,
        Channels
    }

    /// <summary>Pages of the device auto-discovery wizard, one navigation item each.</summary>
    public enum DeviceAutoDiscoveryViewType
    {
        DeviceParameters,
        ChannelSettings
    }

    /// <summary>Navigation groups of the device auto-discovery wizard.</summary>
    public enum DeviceAutoDiscoveryPageGroupType
    {
        Default
    }
}
