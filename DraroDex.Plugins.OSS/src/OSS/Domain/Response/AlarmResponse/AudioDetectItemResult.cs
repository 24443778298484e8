/*
 * Holds a sound level and its threshold, both kept as strings.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class AudioDetectItemResult
	{
		[JsonProperty(PropertyName = "level")]
		public string Level { get; set; }

		[JsonProperty(PropertyName = "threshold")]
		public string Threshold { get; set; }
	}
}
