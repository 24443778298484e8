/*
 * Wraps an alarm search result: a session id, a result count kept as a string, and the list of
 * alarm items.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class AlarmResultBody
	{
		[JsonProperty(PropertyName = "search_session_id")]
		public string SessionID { get; set; }

		[JsonProperty(PropertyName = "result_count")]
		public string ResultCount { get; set; }

		[JsonProperty(PropertyName = "search_result")]
		public List<AlarmItemResult> SearchResult { get; set; }
	}

	public class AlarmsResultResponse : DefaultResponse<AlarmResultBody>
	{
		public AlarmsResultResponse()
		{
			// Starts with an empty body so ResultBody is not null before any data is set.
			ResultBody = new AlarmResultBody();
		}
	}
}
