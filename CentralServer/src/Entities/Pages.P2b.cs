using System.Collections.Generic;

namespace CentralServer
{
    // Channel settings edited on the administration client's channel configuration, audio,
    // inputs, outputs, video overlay, dewarp and motion detector pages.
    public partial class DeviceChannel
    {
        /// <summary>
        /// Whether the channel's audio is received and recorded; it comes from
        /// <see cref="AudioSourceId"/>, or from the channel itself while that is 0.
        /// </summary>
        public bool IsAudioEnabled { get; set; }

        /// <summary>
        /// The digital inputs of the channel; an input is watched only while it is enabled.
        /// </summary>
        public List<ChannelDigitalInput> DigitalInputs { get; set; } = new List<ChannelDigitalInput>();

        /// <summary>
        /// The digital outputs (relays) of the channel and how each is driven.
        /// </summary>
        public List<DeviceDigitalOutput> DigitalOutputs { get; set; } = new List<DeviceDigitalOutput>();

        /// <summary>
        /// Whether the date and time are drawn over the channel's video.
        /// </summary>
        public bool IsDateTimeOverlayEnabled { get; set; }

        /// <summary>
        /// Whether the channel title is drawn over the channel's video.
        /// </summary>
        public bool IsTitleOverlayEnabled { get; set; }

        /// <summary>
        /// Free text drawn over the channel's video; null or empty draws none.
        /// </summary>
        public string OverlayText { get; set; }

        /// <summary>
        /// Whether the picture of the channel's fisheye lens is dewarped.
        /// </summary>
        public bool IsDewarpEnabled { get; set; }

        /// <summary>
        /// How the fisheye camera is mounted; the dewarping depends on it.
        /// </summary>
        public DewarpMounting DewarpMounting { get; set; }

        /// <summary>
        /// Least time between two frames the motion detector looks at, in milliseconds.
        /// </summary>
        public int MDMinimalFrameInterval { get; set; }

        /// <summary>
        /// Motion detector sensitivity, 0 to 100 percent.
        /// </summary>
        public int MDSensitivity { get; set; }

        /// <summary>
        /// Whether the motion detector looks at the low-resolution substream instead of the main stream.
        /// </summary>
        public bool MDUseLowResolutionStream { get; set; }
    }

    /// <summary>
    /// Where a fisheye camera is mounted.
    /// </summary>
    public enum DewarpMounting
    {
        Ceiling = 0,
        Wall = 1,
        Floor = 2,
    }
}
