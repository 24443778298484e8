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
