using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Common search condition
    /// </summary>
    public class SectionSearch
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "day_night")]
        public string DayNight { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "direction")]
        public List<string> Direction { get; set; }
    }
}
