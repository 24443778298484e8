/*
 * Holds the list of AI connection settings and a UTC tick stamp that marks when the settings
 * object was made, used to detect changes. When Newtonsoft deserializes into a new instance,
 * values in the JSON overwrite these defaults.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
    /// <summary>
    /// 
    /// </summary>
    public class ConnectionSetting
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "AIConnectionSettings")]
        public List<AIConnectionSetting> AIConnectionSettings { get; set; }

        /// <summary>
        /// <para>use to check changes</para>
        /// </summary>
        [JsonProperty(PropertyName = "PluginSettingDate")]
        public long PluginSettingDate { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public ConnectionSetting()
        {
            // Starts empty rather than null, so callers can add entries without a null check.
            AIConnectionSettings = new List<AIConnectionSetting>();

            var _c = DateTime.Now;
            _c = _c.ToUniversalTime();
            // Ticks count 100-nanosecond steps, so one second apart gives stamps 10,000,000 apart.
            // DateTime.Now converted to UTC equals DateTime.UtcNow.
            PluginSettingDate = _c.Ticks;
        }
    }
}
