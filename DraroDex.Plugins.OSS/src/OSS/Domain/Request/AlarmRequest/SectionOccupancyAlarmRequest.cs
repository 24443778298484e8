/*
 * Extends SectionAlarmRequest with the alarm type, serialized under the key alarm_type.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    public class SectionOccupancyAlarmRequest : SectionAlarmRequest
    {
        [JsonProperty(PropertyName = "alarm_type")]
        public string AlarmType { get; set; }
    }
}
