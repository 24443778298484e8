/*
 * Adds the server's plain success code and small enums for recording streams, motion detection,
 * security status, severity and client units.
 */
using System;

namespace CentralServer
{
    /// <summary>
    /// Result codes of server calls that answer with a plain code.
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>
        /// Takes its value from CSException.NoError, so a returned code equals Success exactly when
        /// it is that constant.
        /// </summary>
        public const int Success = CSException.NoError;
    }

    /// <summary>
    /// Streams a channel records or replicates.
    /// </summary>
    [Flags]
    public enum RecordingStreamTypes
    {
        None = 0,
        /// <summary>
        /// One bit per stream, so sets combine, e.g. MainStream | Audio = 33. The alias names
        /// repeat an existing bit and add no new one.
        /// </summary>
        MainStream = 1 << 0,
        Mainstream = MainStream,
        Primary = MainStream,
        PrimaryCamera = MainStream,
        Substream1 = 1 << 1,
        Secondary = Substream1,
        Substream2 = 1 << 2,
        MainStream3G = 1 << 3,
        SubStream3G = 1 << 4,
        Audio = 1 << 5,
        AudioPrimaryCamera = 1 << 6,
        Edge = 1 << 7,
        EdgeAudio = 1 << 8,
        Fisheye = 1 << 9,
        Metadata = 1 << 10,
        Data = 1 << 11,
        Text = 1 << 12,
        Motion = 1 << 13,
        MotionZones = 1 << 14,
        BoundingBox = 1 << 15,
        Vca = 1 << 16,
        VideoContentAnalysis = Vca,
        Idle = 1 << 17,
    }

    public enum MotionDetectorModes
    {
        Off = 0,
        Server = 1,
        Device = 2,
    }

    [Flags]
    public enum SecurityStatusFlags
    {
        None = 0,
        VisibleInMonitor = 1,
    }

    public enum Severity
    {
        Information = 0,
        Warning = 1,
        Critical = 2,
    }

    public enum ClientUnitType
    {
        ApplicationUnit = 0,
        WebUnit = 1,
    }
}
