/*
 * Response whose body carries only a plate list id; the constructor creates that body empty so
 * ResultBody starts non-null.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse
{
	public class LicensePlateResultResponse : DefaultResponse<LicensePlateResultBody>
	{
		public LicensePlateResultResponse()
		{
			ResultBody = new LicensePlateResultBody();
		}
	}

	public class LicensePlateResultBody
	{
		[JsonProperty(PropertyName = "plate_list_id")]
		public string PlateListID { get; set; }
	}
}
