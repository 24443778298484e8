namespace CentralServer
{
    public partial class DeviceChannel
    {
        /// <summary>
        /// Id of the data (a POS terminal's lines) of the channel's data source shown over its video.
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// Where and how the data source's lines are drawn over the video (serialised
        /// PosOverlayConfig); null when the channel has no data overlay.
        /// </summary>
        public string PosOverlayConfig { get; set; }
    }
}

namespace CentralServer
{
    public partial class VcaCounter
    {
        /// <summary>
        /// Id of the counter in the channel's analytics configuration (a zone's counter) that this
        /// resource shows.
        /// </summary>
        public string VcaCounterToken { get; set; }
    }

    /// <summary>
    /// A counter the analytics configuration of a channel offers for one of its zones; a
    /// VcaCounter resource is created for it.
    /// </summary>
    [System.Serializable]
    public class ChannelVcaCounter
    {
        public string Id { get; set; }

        public string Title { get; set; }
    }
}
