/*
 * Holds one detection entry: the detected object, another label, and a likelihood parsed as a
 * double.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class AIVMDItemResult
	{
		[JsonProperty(PropertyName = "detect_object")]
		public string DetectObject { get; set; }

		[JsonProperty(PropertyName = "others_label")]
		public string OtherLabel { get; set; }

		[JsonProperty(PropertyName = "likelihood")]
		public double Likelihood { get; set; }
	}
}
