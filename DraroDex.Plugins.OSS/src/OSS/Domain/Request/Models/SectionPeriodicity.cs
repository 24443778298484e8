using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Search condition of periodicity 
    /// </summary>
    public class SectionPeriodicity
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "time_from")]
        public string TimeFrom { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "time_to")]
        public string TimeTo { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "pattern")]
        public string Pattern { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "weekly_select")]
        public List<string> WeeklySelect { get; set; }
    }
}
