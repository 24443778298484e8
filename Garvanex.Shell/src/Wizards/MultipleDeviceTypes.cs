namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>Grids of the multiple-device and copy-device wizards.</summary>
    public enum MultipleDeviceGridViewType
    {
        Device,
        Channel
    }

    /// <summary>Pages of the multiple-device and copy-device wizards, one navigation item each.</summary>
    public enum MultipleDeviceViewType
    {
        AddDevices,
        DeviceParameters,
        ChannelSettings
    }

    /// <summary>Navigation groups of the multiple-device and copy-device wizards.</summary>
    public enum MultipleDevicesPageGroupType
    {
        Default
    }
}
