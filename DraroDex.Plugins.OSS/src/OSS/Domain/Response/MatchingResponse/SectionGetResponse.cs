/*
 * Base fields of one matching list entry: id, expiry, delete type, status, remarks and similarity,
 * all held as strings.
 */
using Newtonsoft.Json;
namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
	public class SectionGetResponse
	{
		/// <summary>
		/// The lower-case C# name does not matter for JSON, which uses the matching_list_id key.
		/// </summary>
		[JsonProperty(PropertyName = "matching_list_id")]
		public string matchingListId { get; set; }

		[JsonProperty(PropertyName = "expire_date")]
		public string ExpireDate { get; set; }

		[JsonProperty(PropertyName = "delete_type")]
		public string DeleteType { get; set; }

		[JsonProperty(PropertyName = "matching_status")]
		public string MatchingStatus { get; set; }

		[JsonProperty(PropertyName = "remarks")]
		public string Remarks { get; set; }

		[JsonProperty(PropertyName = "similarity")]
		public string Similarity { get; set; }

	}
}
