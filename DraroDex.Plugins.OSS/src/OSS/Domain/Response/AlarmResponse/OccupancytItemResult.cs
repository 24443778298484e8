/*
 * Holds an occupancy count and its threshold, both kept as strings rather than numbers.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class OccupancytItemResult
	{
		[JsonProperty(PropertyName = "count")]
		public string Count { get; set; }

		[JsonProperty(PropertyName = "threshold")]
		public string Threshold { get; set; }
	}
}
