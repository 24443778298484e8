/*
 * Holds a custom event's detail text and its likelihood, parsed as a double.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class CustomItemResult
	{
		[JsonProperty(PropertyName = "event_detail")]
		public string EventDetail { get; set; }

		[JsonProperty(PropertyName = "likelihood")]
		public double Likelihood { get; set; }
	}
}
