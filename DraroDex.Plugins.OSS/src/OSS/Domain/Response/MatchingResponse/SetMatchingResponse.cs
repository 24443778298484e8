/*
 * Response whose body holds just the matching list id, created empty in the constructor so
 * ResultBody starts non-null.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
	public class SetMatchingResponseBody
	{
		[JsonProperty(PropertyName = "matching_list_id")]
		public string MatchingListID { get; set; }
	}

	public class SetMatchingResponse : DefaultResponse<SetMatchingResponseBody>
	{
		public SetMatchingResponse()
		{
			ResultBody = new SetMatchingResponseBody();
		}
	}
}
