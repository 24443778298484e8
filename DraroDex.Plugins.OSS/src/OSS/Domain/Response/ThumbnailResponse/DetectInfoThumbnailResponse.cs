/*
 * Describes the thumbnail info reply as classes that Newtonsoft fills. An abstract base holds the
 * image, the per-attribute likelihood lists, the body and face regions, and the plate and vehicle
 * details. Two subclasses differ only in how they read vehicle_type and vehicle_color.
 * DetectInfoThumbnailResponse accepts either shape by keeping the raw values, and its JsonIgnore
 * properties carry the typed result; DetectInfoVehicleThumbnailResponse reads both values straight
 * into lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse
{
    /// <summary>
    /// Body of GET thumbnail?thumbnail-key=K&amp;info=on: the base64 image and what was detected in it.
    /// vehicle_type and vehicle_color come as one object for a plate thumbnail and as a list for
    /// a vehicle thumbnail, so they are read raw into *Object and typed afterwards.
    /// </summary>
    public class DetectInfoThumbnailResponse : DetectInfoThumbnailResponseBase
    {
        /// <summary>
        /// Declared as object, so Newtonsoft stores the raw token: a JObject for a single value or
        /// a JArray for a list. Code must test which one it got before converting, for example with
        /// ToObject&lt;List&lt;VehicleTypeThumbnailResponse&gt;&gt;() on a JArray.
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_type")]
        public object VehicleTypeObject { get; set; }

        [JsonProperty(PropertyName = "vehicle_color")]
        public object VehicleColorObject { get; set; }

        /// <summary>
        /// The key hat is declared only on this subclass, so DetectInfoVehicleThumbnailResponse has
        /// no property for it.
        /// </summary>
        [JsonProperty(PropertyName = "hat")]
        public List<HatTypeThumbnailResponse> HatTypes { get; set; }

        /// <summary>
        /// JsonIgnore keeps these out of both reading and writing, so they stay null until code
        /// converts the raw *Object values into them.
        /// </summary>
        [JsonIgnore]
        public List<VehicleTypeThumbnailResponse> VehicleTypes { get; set; }

        [JsonIgnore]
        public List<VehicleColorThumbnailResponse> VehicleColors { get; set; }
    }

    /// <summary>
    /// The same body when vehicle_type and vehicle_color are lists.
    /// </summary>
    public class DetectInfoVehicleThumbnailResponse : DetectInfoThumbnailResponseBase
    {
        /// <summary>
        /// Typed as lists, so a reply whose vehicle_type or vehicle_color is a single object makes
        /// Newtonsoft throw a JsonSerializationException here.
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_type")]
        public List<VehicleTypeThumbnailResponse> VehicleTypeObject { get; set; }

        [JsonProperty(PropertyName = "vehicle_color")]
        public List<VehicleColorThumbnailResponse> VehicleColorObject { get; set; }
    }

    /// <summary>
    /// Abstract, so Newtonsoft cannot create it directly; a reply must be read as one of the two
    /// subclasses.
    /// </summary>
    public abstract class DetectInfoThumbnailResponseBase
    {
        [JsonProperty(PropertyName = "thumbnail_image")]
        public string ThumbnailImage { get; set; }

        /// <summary>
        /// Each attribute comes as a list of likelihood objects from AttributeThumbnailResponse. A
        /// list is null when the reply omits its key, and empty when the key holds [].
        /// </summary>
        [JsonProperty(PropertyName = "gender")]
        public List<GenderThumbnailResponse> Genders { get; set; }

        [JsonProperty(PropertyName = "age")]
        public List<AgeThumbnailResponse> Ages { get; set; }

        [JsonProperty(PropertyName = "hair_style")]
        public List<HairStyleThumbnailResponse> HairStyles { get; set; }

        [JsonProperty(PropertyName = "hair_color")]
        public List<HairColorThumbnailResponse> HairColors { get; set; }

        [JsonProperty(PropertyName = "upper_garment")]
        public List<UpperGarmentThumbnailResponse> UpperGarments { get; set; }

        [JsonProperty(PropertyName = "upper_color")]
        public List<UpperColorThumbnailResponse> UpperColors { get; set; }

        [JsonProperty(PropertyName = "lower_garment")]
        public List<LowerGarmentThumbnailResponse> LowerGarments { get; set; }

        [JsonProperty(PropertyName = "lower_color")]
        public List<LowerColorThumbnailResponse> LowerColors { get; set; }

        [JsonProperty(PropertyName = "bag")]
        public List<BagThumbnailResponse> Bags { get; set; }

        [JsonProperty(PropertyName = "bag_color")]
        public List<BagColorThumbnailResponse> BagColors { get; set; }

        [JsonProperty(PropertyName = "shoes_color")]
        public List<ShoesColorThumbnailResponse> ShoesColors { get; set; }

        [JsonProperty(PropertyName = "sunglasses")]
        public List<SunglassesThumbnailResponse> Sunglasses { get; set; }

        [JsonProperty(PropertyName = "face_mask")]
        public List<FaceMasksThumbnailResponse> FaceMasks { get; set; }

        [JsonProperty(PropertyName = "beard")]
        public List<BeardThumbnailResponse> Beards { get; set; }

        /// <summary>
        /// The whole-body, upper-body and face regions arrive as single strings, not parsed boxes.
        /// </summary>
        [JsonProperty(PropertyName = "whole_body")]
        public string WholeBody { get; set; }

        [JsonProperty(PropertyName = "upper_body")]
        public string UpperBody { get; set; }

        [JsonProperty(PropertyName = "face")]
        public string Face { get; set; }

        [JsonProperty(PropertyName = "recommended_size")]
        public List<RecommendedSizeThumbnailResponse> RecommendedSize { get; set; }

        [JsonProperty(PropertyName = "day_night")]
        public string Daynight { get; set; }

        [JsonProperty(PropertyName = "direction")]
        public string Direction { get; set; }

        [JsonProperty(PropertyName = "graphics_object_id")]
        public string GraphicsObjectID { get; set; }

        /// <summary>
        /// The only numeric field: the double? stays null when likelihood is missing or null,
        /// unlike the string likelihoods elsewhere.
        /// </summary>
        [JsonProperty(PropertyName = "likelihood")]
        public double? Likelihood { get; set; }

        /// <summary>
        /// The plate number, country and state come nested, for example {"plate_number":"ABC123"}.
        /// PlateState and CountryCode below are separate top-level keys, so the nested and flat
        /// values are read independently.
        /// </summary>
        [JsonProperty(PropertyName = "license_plate_number")]
        public LicensePlateNumberThumbnailResponse LicensePlateNumber { get; set; }

        [JsonProperty(PropertyName = "license_plate_country")]
        public LicensePlateCountryThumbnailResponse LicensePlateCountry { get; set; }

        [JsonProperty(PropertyName = "license_plate_state")]
        public LicensePlateStateThumbnailResponse LicensePlateState { get; set; }

        [JsonProperty(PropertyName = "plate_state")]
        public string PlateState { get; set; }

        [JsonProperty(PropertyName = "brand")]
        public string VehicleBrand { get; set; }

        [JsonProperty(PropertyName = "model")]
        public string VehicleModel { get; set; }

        /// <summary>
        /// Ignored by the serializer, so these hold a value only after code assigns one, for
        /// example from a single-object vehicle_type.
        /// </summary>
        [JsonIgnore]
        public VehicleColorThumbnailResponse VehicleColor { get; set; }

        [JsonIgnore]
        public VehicleTypeThumbnailResponse VehicleType { get; set; }

        [JsonProperty(PropertyName = "size_code")]
        public string SizeCode { get; set; }

        [JsonProperty(PropertyName = "country_code")]
        public string CountryCode { get; set; }

        [JsonProperty(PropertyName = "owner_city")]
        public string OwnerCity { get; set; }

        [JsonProperty(PropertyName = "owner_company")]
        public string OwnerCompany { get; set; }
    }

    public class LicensePlateNumberThumbnailResponse
    {
        [JsonProperty(PropertyName = "plate_number")]
        public string PlateNumber { get; set; }
    }

    public class LicensePlateCountryThumbnailResponse
    {
        [JsonProperty(PropertyName = "country_code")]
        public string CountryCode { get; set; }
    }

    public class LicensePlateStateThumbnailResponse
    {
        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }
    }

    /// <summary>
    /// Size the server recommends for the detected object; GraphicsObjectID ties it to the box.
    /// </summary>
    public class RecommendedSizeThumbnailResponse
    {
        /// <summary>
        /// Matches the detection's top-level graphics_object_id. Width and Height are strings and
        /// need parsing before use.
        /// </summary>
        [JsonProperty(PropertyName = "graphics_object_id")]
        public string GraphicsObjectID { get; set; }

        [JsonProperty(PropertyName = "width")]
        public string Width { get; set; }

        [JsonProperty(PropertyName = "height")]
        public string Height { get; set; }
    }
}
