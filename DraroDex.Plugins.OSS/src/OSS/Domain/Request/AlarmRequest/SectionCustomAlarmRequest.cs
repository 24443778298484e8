/*
 * Custom section: the inherited cameras plus a list of alarm type strings sent as alarm_type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    public class SectionCustomAlarmRequest : SectionAlarmRequest
    {
        /// <summary>
        /// 選択対象
        /// </summary>
        [JsonProperty(PropertyName = "alarm_type")]
        public List<string> AlarmType { get; set; }
    }
}
