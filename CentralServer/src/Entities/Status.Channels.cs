using System;
using System.Collections.Generic;

namespace CentralServer
{
    /// <summary>
    /// Video codec of a stream as a recording server reports it.
    /// </summary>
    public enum ImageCodec
    {
        Unknown,
        Jpeg,
        Mpeg4,
        H264,
        H265
    }

    /// <summary>
    /// State of a recording server at a moment; times are OLE automation dates in server time.
    /// </summary>
    [Serializable]
    public class ServerStatus
    {
        /// <summary>
        /// The server resource the status is of.
        /// </summary>
        public int ResourceId { get; set; }

        public double StatusTime { get; set; }
    }

    /// <summary>
    /// Recording state of one stream of a channel.
    /// </summary>
    [Serializable]
    public class RecordingStreamStatus
    {
        /// <summary>
        /// The streams being recorded; None when recording is off.
        /// </summary>
        public RecordingStreamTypes RecordingStatus { get; set; }

        /// <summary>
        /// Server error code of the recording, 0 when it runs.
        /// </summary>
        public int RecordingError { get; set; }
    }

    /// <summary>
    /// A notice a recording server raised about a channel.
    /// </summary>
    [Serializable]
    public class ChannelNotification
    {
        public DateTime Time { get; set; }

        public string Text { get; set; }
    }

    /// <summary>
    /// State of a channel as its recording server reports it; times are OLE automation dates in server time.
    /// </summary>
    [Serializable]
    public class ChannelStatus
    {
        public bool IsVideoLost { get; set; }

        public double VideoLostTime { get; set; }

        public bool IsSubstreamVideoLost { get; set; }

        public double SubstreamVideoLostTime { get; set; }

        /// <summary>
        /// Server error code of the last configuration of the device, 0 when it succeeded.
        /// </summary>
        public int ConfigurationUpdateResult { get; set; }

        public string ConfigurationUpdateResultText { get; set; }

        public Dictionary<RecordingStreamTypes, RecordingStreamStatus> RecordingStreamStatuses { get; set; } = new Dictionary<RecordingStreamTypes, RecordingStreamStatus>();

        /// <summary>
        /// Bits per second.
        /// </summary>
        public int MainStreamBitrate { get; set; }

        public double MainStreamFps { get; set; }

        public System.Windows.Size? MainStreamVideoResolution { get; set; }

        public ImageCodec? MainStreamCodec { get; set; }

        public int? MainStreamGopSize { get; set; }

        public int? MainStreamJitterMs { get; set; }

        public int SubStreamBitrate { get; set; }

        public double SubStreamFps { get; set; }

        public System.Windows.Size? SubStreamVideoResolution { get; set; }

        public ImageCodec? SubstreamCodec { get; set; }

        public int? SubStreamGopSize { get; set; }

        public int? SubStreamJitterMs { get; set; }

        /// <summary>
        /// Share of time the main stream had video, 0 to 1.
        /// </summary>
        public double? SliMainStreamVideoOnline { get; set; }

        /// <summary>
        /// Kilobytes of video the server holds in its frame cache; negative when unknown.
        /// </summary>
        public long CacheSizeKb { get; set; }

        public bool? IsAudioReceived { get; set; }

        public List<ChannelNotification> NotificationHistory { get; set; } = new List<ChannelNotification>();
    }
}
