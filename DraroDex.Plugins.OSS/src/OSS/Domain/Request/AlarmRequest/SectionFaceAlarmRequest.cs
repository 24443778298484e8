/*
 * Face section: one alarm type, and one matching list id held as a single string rather than a
 * list, plus a list of category strings. These are added to the inherited cameras.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    public class SectionFaceAlarmRequest : SectionAlarmRequest
    {
        /// <summary>
        /// 選択対象
        /// </summary>
        [JsonProperty(PropertyName = "alarm_type")]
        public string AlarmType { get; set; }

        /// <summary>
        /// リストID
        /// </summary>
        [JsonProperty(PropertyName = "matching_list_id")]
        public string MatchingListID { get; set; }

        /// <summary>
        /// カテゴリ（性別・年齢層）
        /// </summary>
        [JsonProperty(PropertyName = "category")]
        public List<string> Categories { get; set; }
    }
}
