/*
 * Adds the section_aivmd filters to the cameras inherited from SectionAlarmRequest: alarm types,
 * object labels and other labels. Each is a string list that stays null unless assigned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    public class SectionAIVmdAlarmRequest : SectionAlarmRequest
    {
        /// <summary>
        /// 選択対象
        /// </summary>
        [JsonProperty(PropertyName = "alarm_type")]
        public List<string> AlarmType { get; set; }

        /// <summary>
        /// ラベルリスト
        /// </summary>
        [JsonProperty(PropertyName = "object_type")]
        public List<string> ObjectType { get; set; }

        /// <summary>
        /// その他ラベルリスト
        /// </summary>
        [JsonProperty(PropertyName = "others_label")]
        public List<string> OtherLabels { get; set; }
    }
}
