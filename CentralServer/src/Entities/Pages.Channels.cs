using System;

namespace CentralServer
{
    public partial class DeviceChannel
    {
        /// <summary>
        /// Whether the channel is in use; the same as <see cref="Enabled"/>.
        /// </summary>
        public bool IsEnabled
        {
            get => Enabled;
            set => Enabled = value;
        }
    }

    /// <summary>
    /// A group of device channels, shown in the channels table beside them.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.DeviceChannelGroup)]
    public partial class DeviceChannelGroup : Resource
    {
        public DeviceChannelGroup() : base(ResourceType.DeviceChannelGroup)
        {
        }
    }
}
