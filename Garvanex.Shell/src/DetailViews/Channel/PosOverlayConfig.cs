using System.Windows;
using CentralServer;
using Newtonsoft.Json;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// The box in which a data source's lines are drawn over the channel's video. Rect is relative
    /// to the frame (0..1).
    /// </summary>
    public class PosOverlayConfig
    {
        public Rect Rect { get; set; } = new Rect(0.05, 0.05, 0.4, 0.3);

        /// <summary>
        /// Lines shown at once; older lines scroll out.
        /// </summary>
        public int LineCount { get; set; } = 10;

        /// <summary>
        /// Seconds a line stays on screen.
        /// </summary>
        public int LineTimeout { get; set; } = 30;

        public int ArgbColor { get; set; } = System.Drawing.Color.White.ToArgb();
    }

    public static class PosOverlayConfigExtensions
    {
        /// <summary>
        /// The channel's data overlay; the default overlay when none was stored.
        /// </summary>
        public static PosOverlayConfig GetPosOverlayConfig(this DeviceChannel channel)
        {
            return string.IsNullOrEmpty(channel.PosOverlayConfig) ? new PosOverlayConfig() : JsonConvert.DeserializeObject<PosOverlayConfig>(channel.PosOverlayConfig);
        }

        /// <summary>
        /// Null removes the channel's data overlay.
        /// </summary>
        public static void SetPosOverlayConfig(this DeviceChannel channel, PosOverlayConfig config)
        {
            channel.PosOverlayConfig = config == null ? null : JsonConvert.SerializeObject(config);
        }
    }
}
