using System;
using System.Collections.Generic;
using CentralServer.OnvifMessages;

namespace VMSManagedDevices.Serialization
{
    /// <summary>
    /// The streams of a channel a configuration entry applies to.
    /// </summary>
    public enum StreamType
    {
        MainStream = 0,
        SubStream = 1,
    }
}

namespace VMSManagedDevices.Serialization.Data
{
    // Driver settings kept per feature in the channel's ConfigurationData (see ConfigSerializer),
    // and the options a driver offers for them (ChannelConfigurationDefinitions.Configuration).

    [Serializable]
    public class EdgeConfiguration
    {
        public bool? RateControl { get; set; }

        public bool? TrustTimestamp { get; set; }

        public bool? AdjustTime { get; set; }

        public bool? ImmediatePlay { get; set; }

        public int? Port { get; set; }
    }

    [Serializable]
    public class EdgeConfigurationOptions
    {
        public bool HasRateControl { get; set; }

        public bool HasTrustTimestamp { get; set; }

        public bool HasAdjustTime { get; set; }

        public bool HasImmediatePlay { get; set; }

        public bool HasPort { get; set; }

        /// <summary>
        /// The values the driver uses when the channel sets none.
        /// </summary>
        public EdgeConfiguration DefaultEdgeConfiguration { get; set; } = new EdgeConfiguration();
    }

    [Serializable]
    public struct Resolution : IEquatable<Resolution>
    {
        public Resolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Equals(Resolution other) => Width == other.Width && Height == other.Height;

        public override bool Equals(object obj) => obj is Resolution other && Equals(other);

        public override int GetHashCode() => (Width * 397) ^ Height;

        public override string ToString() => Width + "x" + Height;
    }

    public enum VideoEncoding
    {
        Jpeg = 0,
        Mpeg4 = 1,
        H264 = 2,
        H265 = 3,
    }

    public enum BitrateMode
    {
        Constant = 0,
        Variable = 1,
    }

    /// <summary>
    /// Encoder settings of one stream of an ONVIF channel; a null value keeps the device's own.
    /// </summary>
    [Serializable]
    public class VideoStreamConfiguration
    {
        public string Profile { get; set; }

        public VideoEncoding? Encoding { get; set; }

        public Resolution? Resolution { get; set; }

        public int? FrameRate { get; set; }

        public int? Bitrate { get; set; }

        public BitrateMode? BitrateMode { get; set; }

        public int? Quality { get; set; }

        public int? GovLength { get; set; }
    }

    [Serializable]
    public class OnvifConfiguration
    {
        public VideoStreamConfiguration MainStreamConfiguration { get; set; }

        public VideoStreamConfiguration SubStreamConfiguration { get; set; }
    }

    /// <summary>
    /// The encoder values an ONVIF channel's device supports.
    /// </summary>
    [Serializable]
    public class OnvifConfigurationOptions
    {
        public List<string> Profiles { get; set; } = new List<string>();

        public List<VideoEncoding> Encodings { get; set; } = new List<VideoEncoding>();

        public List<Resolution> Resolutions { get; set; } = new List<Resolution>();

        public List<int> FrameRates { get; set; } = new List<int>();

        public List<int> Bitrates { get; set; } = new List<int>();

        public List<BitrateMode> BitrateModes { get; set; } = new List<BitrateMode>();

        public List<int> Qualities { get; set; } = new List<int>();

        public List<int> GovLengths { get; set; } = new List<int>();
    }

    /// <summary>
    /// What a message handler does with the ONVIF messages it matches.
    /// </summary>
    public enum MessageHandlerType
    {
        Notification = 0,
        Boolean = 1,
        SoftTrigger = 2,
        DigitalInput = 3,
        SetAlarm = 4,
        SetInput = 5,
        SetMatrix = 6,
        SetVariable = 7,
    }

    /// <summary>
    /// How the device delivered a message.
    /// </summary>
    public enum MessageSource
    {
        Unknown = 0,
        PullPoint = 1,
        BaseNotification = 2,
    }

    /// <summary>
    /// A value read from a message by an XPath, compared with a statement.
    /// </summary>
    [Serializable]
    public class Value
    {
        public string Name { get; set; }

        public string XPath { get; set; }

        public string Statement { get; set; }

        public bool IsCaseSensitive { get; set; }

        public bool IsRegExp { get; set; }
    }

    /// <summary>
    /// A value a message must hold for the handler to match it.
    /// </summary>
    [Serializable]
    public class Condition : Value
    {
    }

    /// <summary>
    /// A rule of an ONVIF channel that turns the device messages it matches into events.
    /// </summary>
    [Serializable]
    public class MessageHandler
    {
        public string Uid { get; set; }

        public string Name { get; set; }

        public MessageHandlerType Type { get; set; }

        public bool IsEnabled { get; set; }

        public MessageSource MessageSource { get; set; }

        /// <summary>
        /// The sample message the handler was made from.
        /// </summary>
        public OnvifMessage Message { get; set; }

        /// <summary>
        /// XML namespaces by prefix, for the XPaths of the conditions and values.
        /// </summary>
        public Dictionary<string, string> Namespaces { get; set; } = new Dictionary<string, string>();

        public List<Condition> Conditions { get; set; } = new List<Condition>();

        public List<Value> Values { get; set; } = new List<Value>();
    }
}

namespace CentralServer.OnvifMessages
{
    /// <summary>
    /// A message an ONVIF device sent, as received.
    /// </summary>
    [Serializable]
    public class OnvifMessage
    {
        public string Xml { get; set; }

        public VMSManagedDevices.Serialization.Data.MessageSource Source { get; set; }

        public DateTime Time { get; set; }
    }
}

namespace VMSManagedDatabases.Serialization
{
    /// <summary>
    /// Kind of an external database, as stored in the server's data-exchange settings.
    /// </summary>
    [System.Xml.Serialization.XmlType("ExternalDatabaseType")]
    public enum DatabaseType
    {
        None = 0,
        SqlServer = 1,
        PostgreSql = 2,
        MySql = 3,
        Sqlite = 4,
    }
}
