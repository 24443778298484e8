/*
 * Holds the plate list id tied to a license plate alarm.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class LPRItemResult
	{
		[JsonProperty(PropertyName = "plate_list_id")]
		public string PlateListID { get; set; }
	}
}
