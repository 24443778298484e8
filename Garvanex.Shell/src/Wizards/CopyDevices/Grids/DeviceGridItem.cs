/*
 * Presents one device as an editable grid row whose connection fields map onto the Device's own
 * fields, with Username backed by LoginName.
 */
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.CopyDevices.Grids
{
    /// <summary>
    /// Row of a device copy; the setters write through to the wrapped device.
    /// </summary>
    public class DeviceGridItem : ValidatableGridItem, IDeviceConnectionItem
    {
        /// <summary>
        /// The caller supplies the validator, so the rules this row is checked against are set
        /// outside this class.
        /// </summary>
        public DeviceGridItem(Validator<DeviceGridItem> validator, Device device, int channelCount) : base(validator)
        {
            Device = device;
            ChannelCount = channelCount;
        }

        public Device Device { get; }

        /// <summary>
        /// Fixed when the row is built; it is not recomputed from any channel list afterwards.
        /// </summary>
        public int ChannelCount { get; }

        public string DeviceName
        {
            get => Device.Title;
            [UsedImplicitly]
            set => SetProperty(() => Device.Title, x => Device.Title = x, value);
        }

        public string Host
        {
            get => Device.Host;
            set => SetProperty(() => Device.Host, x => Device.Host = x, value);
        }

        public int Port
        {
            get => Device.Port;
            set => SetProperty(() => Device.Port, x => Device.Port = x, value);
        }

        public string Username
        {
            get => Device.LoginName;
            set => SetProperty(() => Device.LoginName, x => Device.LoginName = x, value);
        }

        public string Password
        {
            get => Device.Password;
            set => SetProperty(() => Device.Password, x => Device.Password = x, value);
        }

        /// <summary>
        /// Read from the device's ConfigFlags on each access, so it follows any later change to
        /// those flags.
        /// </summary>
        public bool IsNetworkDevice => Device.ConfigFlags.HasFlag(DeviceModelCapabilities.IsNetworkDevice);
    }
}
