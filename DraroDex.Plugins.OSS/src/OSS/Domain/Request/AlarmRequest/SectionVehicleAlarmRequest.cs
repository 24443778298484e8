/*
 * Vehicle section: a single alarm_type string and a list of matching list ids, together with the
 * cameras from SectionAlarmRequest.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    public class SectionVehicleAlarmRequest : SectionAlarmRequest
    {
        /// <summary>
        /// 選択対象
        /// </summary>
        [JsonProperty(PropertyName = "alarm_type")]
        public string AlarmType { get; set; }
        /// <summary>
        /// リストID配列
        /// </summary>
        [JsonProperty(PropertyName = "matching_list_id")]
        public List<string> MatchingListID { get; set; }
    }
}
