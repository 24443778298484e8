/*
 * Maps one alarm record from snake_case JSON onto properties, with nested objects for occupancy,
 * sound, aivmd, anomaly, custom, lpr and people details. Most scalar values, including coordinates
 * and similarity, arrive as strings and are not converted here.
 */
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.AlarmResponse
{
	public class AlarmItemResult
	{
		/// <summary>
		/// A public field rather than a property; the JsonProperty attribute still binds it to the
		/// occupancy key.
		/// </summary>
		[JsonProperty(PropertyName = "occupancy")]
		public OccupancytItemResult Occupancy;

		[JsonProperty(PropertyName = "alarm_date_time")]
		public string AlarmDatetime { get; set; }

		[JsonProperty(PropertyName = "system_type")]
		public string SystemType { get; set; }

		[JsonProperty(PropertyName = "srv_id")]
		public string ServerId { get; set; }

		[JsonProperty(PropertyName = "camera_id")]
		public string CameraId { get; set; }

		[JsonProperty(PropertyName = "alarm_type")]
		public string AlarmType { get; set; }

		[JsonProperty(PropertyName = "alarm_name")]
		public string AlarmName { get; set; }

		[JsonProperty(PropertyName = "matching_list_id")]
		public string MatchingListId { get; set; }

		[JsonProperty(PropertyName = "degree_of_similarity")]
		public string DegreeOfSimilarity { get; set; }

		[JsonProperty(PropertyName = "detected_thumbnail")]
		public string DetectedThumbnail { get; set; }

		[JsonProperty(PropertyName = "coordinate_x")]
		public string CoordinateX { get; set; }

		[JsonProperty(PropertyName = "coordinate_y")]
		public string CoordinateY { get; set; }

		[JsonProperty(PropertyName = "registered_thumbnail")]
		public string RegisteredThumbnail { get; set; }

		[JsonProperty(PropertyName = "category")]
		public string Category { get; set; }

		[JsonProperty(PropertyName = "area_id")]
		public string AreaID { get; set; }

		[JsonProperty(PropertyName = "area_name")]
		public string AreaName { get; set; }

		/// <summary>
		/// Each nested detail object stays null when its key is missing from the incoming JSON,
		/// since none has an initializer.
		/// </summary>
		[JsonProperty(PropertyName = "sound")]
		public AudioDetectItemResult AudioDetect { get; set; }

		[JsonProperty(PropertyName = "aivmd")]
		public AIVMDItemResult AIVMD { get; set; }

		[JsonProperty(PropertyName = "anomaly")]
		public AnomalyItemResult Anomaly { get; set; }

		/// <summary>
		/// Kept as a string rather than a bool, so its value is whatever text the JSON supplies.
		/// </summary>
		[JsonProperty(PropertyName = "notification_confirmed_flag")]
		public string NotificationConfirmedFlag { get; set; }

		[JsonProperty(PropertyName = "custom")]
		public CustomItemResult Custom { get; set; }

		[JsonProperty(PropertyName = "lpr")]
		public LPRItemResult LPR { get; set; }
		[JsonProperty(PropertyName = "comment")]
		public string Comment { get; set; }
		/// <summary>
		/// These four members carry no JsonProperty attribute, so they are read and written under
		/// their own C# names.
		/// </summary>
		public string AccessControlDoor { get; set; }
		public string AccessControlDetail { get; set; }

		public string MultiAIServerIp { get; set; }
		public string MultiAIServerName { get; set; }
		[JsonProperty(PropertyName = "people")]
		public PeopleItemResult People { get; set; }
	}

	/// <summary>
	/// Carries only the object identifier of a people detection.
	/// </summary>
	public class PeopleItemResult
	{
		[JsonProperty(PropertyName = "object_id")]
		public string ObjectID { get; set; }
	}
}
