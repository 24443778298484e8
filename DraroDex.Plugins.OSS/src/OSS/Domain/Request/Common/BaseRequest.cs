/*
 * Gives request types JSON serialization of themselves, leaving out null properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
	public abstract class BaseRequest
	{
		private readonly JsonSerializerSettings jsonSetting = new JsonSerializerSettings()
		{
			NullValueHandling = NullValueHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Error
		};
		public virtual string ToJson()
		{
			return JsonConvert.SerializeObject(this, jsonSetting);
		}

		public virtual string ToFormatedJson()
		{
			// Serializes compactly first, then parses the text and writes it back out indented.
			return JToken.Parse(JsonConvert.SerializeObject(this, jsonSetting)).ToString(Formatting.Indented);
		}
	}
}
