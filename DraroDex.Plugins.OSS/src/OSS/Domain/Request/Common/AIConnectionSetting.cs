/*
 * Holds the connection details for one server as a flat JSON object whose keys match the property
 * names exactly. Ports, status and versions are kept as strings, while the two check flags are
 * booleans.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
	public class AIConnectionSetting
	{
		[JsonProperty(PropertyName = "ServerName")]
		public string ServerName { get; set; }

		[JsonProperty(PropertyName = "IPAddress")]
		public string IPAddress { get; set; }

		[JsonProperty(PropertyName = "HttpPort")]
		public string HttpPort { get; set; }

		[JsonProperty(PropertyName = "HttpsPort")]
		public string HttpsPort { get; set; }

		[JsonProperty(PropertyName = "Username")]
		public string Username { get; set; }

		[JsonProperty(PropertyName = "Salt")]
		public string Salt { get; set; }

		[JsonProperty(PropertyName = "Password")]
		public string Password { get; set; }

		[JsonProperty(PropertyName = "StatusConnection")]
		public string StatusConnection { get; set; }

		[JsonProperty(PropertyName = "WebAccess")]
		public string WebAccess { get; set; }
		[JsonProperty(PropertyName = "Version")]
		public string Version { get; set; }

		[JsonProperty(PropertyName = "MultiAISoftVersion")]
		public string MultiAISoftVersion { get; set; }
		/// <summary>
		/// These flags are set apart from the port strings, so a port can hold text while its check
		/// flag is false.
		/// </summary>
		[JsonProperty(PropertyName = "HttpCheck")]
		public bool HttpCheck { get; set; }
		[JsonProperty(PropertyName = "HttpsCheck")]
		public bool HttpsCheck { get; set; }
	}
}
