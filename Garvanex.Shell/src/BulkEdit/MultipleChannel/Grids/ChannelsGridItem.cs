using System;
using CentralServer;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Shell.Views.Wizards;

namespace Garvanex.Shell.Views.BulkEdit.MultipleChannel.Grids
{
    /// <summary>
    /// A channel of the bulk editor's grid.
    /// </summary>
    public class ChannelsGridItem : ChannelGridItem
    {
        public ChannelsGridItem(Validator<ChannelGridItem> validator, DeviceChannel channel, Func<int, string> getDeviceTitle, bool hasVideoConfiguration)
            : base(validator, channel, getDeviceTitle)
        {
            HasVideoConfiguration = hasVideoConfiguration;
        }

        /// <summary>
        /// Whether the channel's model has the video (stream) settings the bulk editor can change.
        /// </summary>
        public bool HasVideoConfiguration { get; }
    }
}
