/*
 * Maps a license plate query result: a list of plate records plus counts and three CSV file
 * fields. Every scalar field, counts included, is held as a string, and each record's fields
 * follow snake_case JSON keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse
{
	public class LicensePlateInforResponse
	{
		[JsonProperty(PropertyName = "license_plate_list")]
		public List<LicensePlateDetailResponse> LicensePlateList { get; set; }

		[JsonProperty(PropertyName = "license_plate_csvfile")]
		public string LicensePlateCSVFile { get; set; }


		/// <summary>
		/// Total and returned counts are separate strings; parse them before comparing, since
		/// string ordering puts "10" before "9".
		/// </summary>
		[JsonProperty(PropertyName = "total_count")]
		public string TotalCount { get; set; }

		[JsonProperty(PropertyName = "res_count")]
		public string ResCount { get; set; }

		/// <summary>
		/// The genesis_csvfile key is bound to this property, so the C# name differs from the JSON
		/// key.
		/// </summary>
		[JsonProperty(PropertyName = "genesis_csvfile")]
		public string OCRCSVFile { get; set; }

		[JsonProperty(PropertyName = "container_csvfile")]
		public string ContainerCSVFile { get; set; }

	}

	/// <summary>
	/// One plate record with its number, owner fields, group, remarks and expiry; expire_date stays
	/// unparsed text.
	/// </summary>
	public class LicensePlateDetailResponse
	{
		[JsonProperty(PropertyName = "plate_list_id")]
		public string PlateListID { get; set; }

		[JsonProperty(PropertyName = "image")]
		public string Image { get; set; }

		[JsonProperty(PropertyName = "license_plate_number")]
		public string LicensePlateNumber { get; set; }

		[JsonProperty(PropertyName = "expire_date")]
		public string ExpireDate { get; set; }

		[JsonProperty(PropertyName = "delete_type")]
		public string DeleteType { get; set; }

		[JsonProperty(PropertyName = "country")]
		public string Country { get; set; }

		[JsonProperty(PropertyName = "issuing_entity")]
		public string IssuingEntity { get; set; }

		[JsonProperty(PropertyName = "owner_first_name")]
		public string OwnerFirstName { get; set; }

		[JsonProperty(PropertyName = "owner_last_name")]
		public string OwnerLastName { get; set; }

		[JsonProperty(PropertyName = "group_name")]
		public string GroupName { get; set; }

		[JsonProperty(PropertyName = "remarks")]
		public string Remarks { get; set; }

		[JsonProperty(PropertyName = "size_code")]
		public string SizeCode { get; set; }

		[JsonProperty(PropertyName = "owner_city")]
		public string OwnerCity { get; set; }

		[JsonProperty(PropertyName = "owner_company")]
		public string OwnerCompany { get; set; }
	}
}
