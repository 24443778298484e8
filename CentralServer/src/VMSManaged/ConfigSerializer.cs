using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VMSManagedDevices.Serialization
{
    /// <summary>
    /// Reads and writes the configuration blob of a device or channel: one JSON object with an
    /// element per feature key (see Garvanex.Data.DeviceModelFeature).
    /// </summary>
    public class ConfigSerializer
    {
        public static readonly ConfigSerializer Default = new ConfigSerializer();

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
        };

        /// <summary>
        /// One element per key; null elements are left out.
        /// </summary>
        public string Serialize(IDictionary<string, object> configuration)
        {
            var root = new JObject();
            var serializer = JsonSerializer.Create(Settings);
            foreach (var pair in configuration)
            {
                if (pair.Value != null)
                    root[pair.Key] = JToken.FromObject(pair.Value, serializer);
            }
            return root.ToString(Formatting.None);
        }

        /// <summary>
        /// The element under <paramref name="key"/>, or null when the data is empty or has none.
        /// </summary>
        public T GetElement<T>(string data, string key) where T : class
        {
            if (string.IsNullOrEmpty(data))
                return null;
            var root = JObject.Parse(data);
            var element = root[key];
            return element == null || element.Type == JTokenType.Null ? null : element.ToObject<T>(JsonSerializer.Create(Settings));
        }
    }
}

namespace VMSManagedDevices.Serialization.Data
{
    public enum RtspStreamType
    {
        Off = 0,
        Udp = 1,
        Tcp = 2,
        Http = 3,
        Multicast = 4,
        TwoWayAudio = 5,
    }

    public enum MediaServiceMode
    {
        None = 0,
        Auto = 1,
        Version1 = 2,
        Version2 = 3,
    }

    public enum ImagingServiceMode
    {
        None = 0,
        Auto = 1,
        Version1 = 2,
        Version2 = 3,
    }

    public enum PtzServiceMode
    {
        None = 0,
        Auto = 1,
        Version1 = 2,
        Version2 = 3,
    }

    /// <summary>
    /// RTSP settings of a channel; a null value means "driver default".
    /// </summary>
    [Serializable]
    public class RtspConfiguration
    {
        public int? Port { get; set; }

        public RtspStreamType? RtspStreamType { get; set; }

        public bool? UseBasicAuth { get; set; }

        public bool? UsePortForDescribe { get; set; }

        public bool? AddAcceptHeaderForDescribe { get; set; }

        public bool? JpegDimensionOverflow { get; set; }

        public bool? ProcessRtpExtensionData { get; set; }

        public bool? UseRtsps { get; set; }

        public RtspStreamType? AudioOutputStreamType { get; set; }
    }

    /// <summary>
    /// What a device driver supports for <see cref="RtspConfiguration"/>, with its defaults.
    /// </summary>
    [Serializable]
    public class RtspConfigurationOptions
    {
        public List<RtspStreamType> SupportedRtspStreamTypes { get; set; }

        public List<RtspStreamType> SupportedAudioOutputStreamTypes { get; set; }

        public RtspStreamType? DefaultAudioOutputStreamType { get; set; }

        public int? DefaultPort { get; set; }

        public int? DefaultSecureRtspPort { get; set; }

        public bool HasUsePortForDescribe { get; set; }

        public bool? DefaultUsePortForDescribe { get; set; }

        public bool HasAddAcceptHeaderForDescribe { get; set; }

        public bool? DefaultAddAcceptHeaderForDescribe { get; set; }

        public bool HasProcessRtpExtensionData { get; set; }

        public bool? DefaultProcessRtpExtensionData { get; set; }

        public bool HasJpegDimensionOverflow { get; set; }

        public bool? DefaultJpegDimensionOverflow { get; set; }

        public bool HasUseRtsps { get; set; }
    }

    /// <summary>
    /// Stream paths of a channel of a generic RTSP device.
    /// </summary>
    [Serializable]
    public class RstpDeviceConfiguration
    {
        public string Path { get; set; }

        public string SubstreamPath { get; set; }
    }

    /// <summary>
    /// ONVIF settings of a device; a null value means "driver default".
    /// </summary>
    [Serializable]
    public class DeviceOnvifConfiguration
    {
        public bool? UseLegacyAuthentication { get; set; }

        public bool? DisableCache { get; set; }

        public bool? PreferVersion1Services { get; set; }

        public MediaServiceMode? MediaService { get; set; }

        public ImagingServiceMode? ImagingService { get; set; }

        public PtzServiceMode? PtzService { get; set; }

        public bool? DisablePullPointSubscription { get; set; }

        public int? PullMessageLimit { get; set; }
    }
}
