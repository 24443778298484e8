/*
 * Holds the alarm area ratio of an anomaly alarm, as a string.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class AnomalyItemResult
	{
		[JsonProperty(PropertyName = "alarm_area_ratio")]
		public string AlarmAreaRatio { get; set; }
	}
}
