using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace CentralServer
{
    public partial class ExternalService
    {
        /// <summary>
        /// <see cref="ServiceType"/> of a DraroDex analytics service.
        /// </summary>
        public const string DraroDexServiceType = "DraroDex";

        /// <summary>
        /// Kind of the service; it decides how <see cref="ParameterData"/> reads.
        /// </summary>
        public string ServiceType { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// The events the service raises, offered as targets to the rules that use it.
        /// </summary>
        public List<TitleIdPair> TargetEvents { get; set; } = new List<TitleIdPair>();

        public void SetTargetEventList(List<TitleIdPair> events)
        {
            TargetEvents = events ?? new List<TitleIdPair>();
        }
    }

    /// <summary>
    /// Parameters of a DraroDex external service: its configuration as the service's own JSON.
    /// </summary>
    [Serializable]
    public class DraroDexServiceConfiguration
    {
        public string ConfigJson { get; set; }
    }

    public static class ExternalServiceParameters
    {
        public static DraroDexServiceConfiguration DecodeAsDraroDexServiceConfiguration(this ExternalService service) => ParameterHelper.Decode<DraroDexServiceConfiguration>(service);
    }

    /// <summary>
    /// What a data source profile reads its data as.
    /// </summary>
    public enum DataSourceProfileTypes
    {
        Pos = 0,
    }

    public partial class DataSourceProfile
    {
        public DataSourceProfileTypes ProfileType { get; set; }

        /// <summary>
        /// The profile's settings as JSON of its <see cref="ProfileType"/>'s configuration.
        /// </summary>
        public string Config { get; set; }

        /// <summary>
        /// The settings as a POS configuration; an empty or unreadable one reads as a new configuration.
        /// </summary>
        public DataSourceProfilePosConfig GetConfigAsPos()
        {
            if (string.IsNullOrEmpty(Config))
                return new DataSourceProfilePosConfig();
            try
            {
                return JsonConvert.DeserializeObject<DataSourceProfilePosConfig>(Config) ?? new DataSourceProfilePosConfig();
            }
            catch (JsonException)
            {
                return new DataSourceProfilePosConfig();
            }
        }

        public void SetPosConfig(DataSourceProfilePosConfig config)
        {
            Config = config == null ? null : JsonConvert.SerializeObject(config);
        }
    }

    /// <summary>
    /// How a POS terminal's text is read: its encoding and line ending, and the texts that cut it into
    /// transactions.
    /// </summary>
    [Serializable]
    public class DataSourceProfilePosConfig
    {
        public int CodePage { get; set; } = 65001;

        /// <summary>
        /// The line separator, as text ("\r\n", "\n" ...).
        /// </summary>
        public string LineEnding { get; set; } = "\r\n";

        public bool RemoveNonPrintableCharacters { get; set; }

        public List<DataSourceProfilePosRule> Rules { get; set; } = new List<DataSourceProfilePosRule>();
    }

    /// <summary>
    /// A text that marks where a receipt part begins or ends.
    /// </summary>
    [Serializable]
    public class DataSourceProfilePosRule
    {
        public PosConfigRuleFlags Flags { get; set; }

        public string Text { get; set; }
    }
}

namespace CentralServer
{
    public partial class StorageDirectory
    {
        /// <summary>
        /// Server that records into the directory.
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// Account for a shared (network) directory.
        /// </summary>
        public string UserName { get; set; }

        public string Password { get; set; }

        public StorageDirectoryWritingMode WritingMode { get; set; }

        /// <summary>
        /// Cipher the recordings are encrypted with; Null when they are not.
        /// </summary>
        public EncryptionCipher EncryptionCipher { get; set; }

        public bool IsEncryptionEnabled => EncryptionCipher != EncryptionCipher.Null;

        /// <summary>
        /// The keys the recordings of the directory were encrypted with, the newest last.
        /// </summary>
        public List<DirectoryKey> Keys { get; set; } = new List<DirectoryKey>();

        public override object Clone()
        {
            var clone = (StorageDirectory)base.Clone();
            clone.Keys = Keys?.Select(x => (DirectoryKey)x.Clone()).ToList() ?? new List<DirectoryKey>();
            return clone;
        }
    }

    /// <summary>
    /// A key of an encrypted storage directory: its cipher, and the salt and PBKDF2 hash by which the
    /// recording server checks the password the key is derived from.
    /// </summary>
    [Serializable]
    public class DirectoryKey : ICloneable
    {
        public int Id { get; set; }

        public EncryptionCipher Cipher { get; set; }

        public string Salt { get; set; }

        public string PasswordHash { get; set; }

        public string Hint { get; set; }

        public object Clone() => MemberwiseClone();
    }

    public partial class Server
    {
        /// <summary>
        /// How long recordings are kept, in minutes; 0 keeps them until the disk quota needs the space.
        /// </summary>
        public int RecordingDurationQuota { get; set; }
    }
}

namespace CentralServer
{
    public partial class RecordingProfile
    {
        public bool RecordVideoContinuously { get; set; }

        /// <summary>
        /// Frames per second of continuous video; 0 records every frame.
        /// </summary>
        public int ContinuousFrameRateLimit { get; set; }

        public bool RecordAudioContinuously { get; set; }

        public bool RecordMotionContinuously { get; set; }

        public bool RecordEventsContinuously { get; set; }

        public bool RecordVcaContinuously { get; set; }

        public bool RecordVideoOnAlert { get; set; }

        /// <summary>
        /// Frames per second of video recorded on alert; 0 records every frame.
        /// </summary>
        public int AlertFrameRateLimit { get; set; }

        public bool RecordAudioOnAlert { get; set; }

        /// <summary>
        /// Seconds recorded after an alert ends.
        /// </summary>
        public int PostRecordingInterval { get; set; } = 10;
    }
}

namespace CentralServer
{
    /// <summary>
    /// What a report shows; its parameters are of the matching kind (a CounterReportConfig for a
    /// counter chart).
    /// </summary>
    public enum ReportTypes
    {
        CounterChart = 0,
    }

    public partial class ReportConfig
    {
        public ReportTypes ReportType { get; set; }
    }
}
