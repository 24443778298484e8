/*
 * Maps the people and vehicle attribute responses, each wrapped in DefaultResponse with its
 * ResultBody created when constructed. Most attributes come in two forms, a single string key and
 * a _multi list key, and each form is mapped separately. The lists stay null when the JSON lacks
 * them.
 */
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse
{
    public class PeopleAttributeFromResponse : DefaultResponse<PeopleAttributeResponseItem>
    {
        public PeopleAttributeFromResponse() : base()
        {
            ResultBody = new PeopleAttributeResponseItem();
        }
    }
    /// <summary>
    /// Result body of the people attribute response; every value is a string or list as returned,
    /// with no parsing or validation.
    /// </summary>
    public class PeopleAttributeResponseItem
    {
        /// <summary>
        /// The thumbnail arrives as a Base64 string and is kept encoded; decode it before using it
        /// as image bytes.
        /// </summary>
        [JsonProperty(PropertyName = "thumbnail_image")]
        public string Base64ThumbnailImage { get; set; }
        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }
        [JsonProperty(PropertyName = "age")]
        public string Age { get; set; }
        [JsonProperty(PropertyName = "hair_style")]
        public string HairStyle { get; set; }
        [JsonProperty(PropertyName = "hair_color")]
        public string HairColor { get; set; }
        /// <summary>
        /// hair_color and hair_color_multi are independent properties; nothing here keeps the
        /// single value in step with the list.
        /// </summary>
        [JsonProperty(PropertyName = "hair_color_multi")]
        public List<string> HairColors { get; set; }
        /// <summary>
        /// HatType reads the hat key and has no multi variant, like sunglasses, face_mask and
        /// beard.
        /// </summary>
        [JsonProperty(PropertyName = "hat")]
        public string HatType { get; set; }
        [JsonProperty(PropertyName = "upper_garment")]
        public string UpperGarment { get; set; }
        [JsonProperty(PropertyName = "upper_color")]
        public string UpperColor { get; set; }
        [JsonProperty(PropertyName = "upper_color_multi")]
        public List<string> UpperColors { get; set; }
        [JsonProperty(PropertyName = "lower_garment")]
        public string LowerGarment { get; set; }
        [JsonProperty(PropertyName = "lower_color")]
        public string LowerColor { get; set; }
        [JsonProperty(PropertyName = "lower_color_multi")]
        public List<string> LowerColors { get; set; }
        [JsonProperty(PropertyName = "bag")]
        public string Bag { get; set; }
        [JsonProperty(PropertyName = "bag_color")]
        public string BagColor { get; set; }
        [JsonProperty(PropertyName = "bag_color_multi")]
        public List<string> BagColors { get; set; }
        [JsonProperty(PropertyName = "shoes_color")]
        public string ShoesColor { get; set; }
        [JsonProperty(PropertyName = "shoes_color_multi")]
        public List<string> ShoesColors { get; set; }
        [JsonProperty(PropertyName = "sunglasses")]
        public string Sunglasses { get; set; }
        [JsonProperty(PropertyName = "face_mask")]
        public string FaceMask { get; set; }
        [JsonProperty(PropertyName = "beard")]
        public string Beard { get; set; }
    }
    /// <summary>
    /// The vehicle counterpart of PeopleAttributeFromResponse, with only type and colour
    /// attributes.
    /// </summary>
    public class VehicleAttributeFromResponse : DefaultResponse<VehicleAttributeResponseItem>
    {
        public VehicleAttributeFromResponse() : base()
        {
            ResultBody = new VehicleAttributeResponseItem();
        }
    }

    /// <summary>
    /// Vehicle type has no multi variant here; only colour does.
    /// </summary>
    public class VehicleAttributeResponseItem
    {
        [JsonProperty(PropertyName = "vehicle_type")]
        public string VehicleType { get; set; }
        [JsonProperty(PropertyName = "vehicle_color")]
        public string VehicleColor { get; set; }
        /// <summary>
        /// A multi-colour list kept alongside the single vehicle_color; either one may be absent on
        /// its own.
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_color_multi")]
        public List<string> VehicleColors { get; set; }
    }
}
