using System;
using System.Collections.Generic;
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
