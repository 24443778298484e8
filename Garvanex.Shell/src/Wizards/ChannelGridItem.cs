using System;
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Channel row of the multiple-device and copy-device wizards; the setters write through to
    /// the wrapped channel.
    /// </summary>
    public class ChannelGridItem : ValidatableGridItem
    {
        private readonly Func<int, string> _getDeviceTitle;

        /// <param name="getDeviceTitle">The title of the wizard's device of the given id.</param>
        public ChannelGridItem(Validator<ChannelGridItem> validator, DeviceChannel channel, Func<int, string> getDeviceTitle) : base(validator)
        {
            Channel = channel;
            _getDeviceTitle = getDeviceTitle;
        }

        public DeviceChannel Channel { get; }

        public string ChannelName
        {
            get => Channel.Title;
            [UsedImplicitly]
            set => SetProperty(() => Channel.Title, x => Channel.Title = x, value);
        }

        public string DeviceName => _getDeviceTitle(Channel.ParentId);

        public int ParentId => Channel.ParentId;

        /// <summary>
        /// Zero-based number of the channel on its device.
        /// </summary>
        public int Index => Channel.Index;
    }
}
