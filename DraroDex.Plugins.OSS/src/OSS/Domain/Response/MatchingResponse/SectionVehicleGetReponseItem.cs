/*
 * Adds camera, thumbnail, vehicle type and color, and day or night fields to a matching entry, and
 * defines a body with a count, system type and matching list.
 */
using DraroDex.Plugins.OSS.Domain.Request.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
	public class SectionVehicleGetReponseItem : SectionGetResponse
	{
	   /// <summary>
	   /// With no JsonProperty attribute, these snake_case names are themselves the JSON keys.
	   /// </summary>
	   public List<CameraSectionItem> cameras { get; set; }
		public string thumbnail_key { get; set; }
		public List<string> vehicle_type { get; set; }
		public List<string> vehicle_color { get; set; }
		public string exculde_vehicle_color_select { get; set; }
		public string day_night { get; set; }

		public SectionVehicleGetReponseItem()
		{
		}
	}

	public class SectionVehicleGetResponseBody
	{
		[JsonProperty(PropertyName = "result_count")]
		public int ResultCount { get; set; }

		[JsonProperty(PropertyName = "system_type")]
		public string SystemType { get; set; }

		[JsonProperty(PropertyName = "matching_list")]
		public List<SectionVehicleGetResponseItem> MatchingList { get; set; }

		public SectionVehicleGetResponseBody()
		{
			// The list starts empty, so MatchingList is not null even when the JSON lacks a
			// matching_list key.
			MatchingList = new List<SectionVehicleGetResponseItem>();
		}
	}
}
