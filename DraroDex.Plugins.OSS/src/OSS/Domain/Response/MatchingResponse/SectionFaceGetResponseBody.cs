using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
    /// <summary>
    /// Body of a face matchinglist/list reply. ResultCount stays a string, as the server sends it.
    /// </summary>
    public class SectionFaceGetResponseBody : SectionListGetResponseBody<SectionFaceGetResponseItem>
    {
    }

    /// <summary>
    /// A registered person of the face matching lists.
    /// </summary>
    public class SectionFaceGetResponseItem : SectionGetResponse
    {
        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }

        [JsonProperty(PropertyName = "age")]
        public string Age { get; set; }

        [JsonProperty(PropertyName = "category")]
        public string Category { get; set; }

        [JsonProperty(PropertyName = "image_id_list")]
        public List<MatchingImageResponseItem> ImageIDList { get; set; }

        /// <summary>
        /// The AI server the entry was read from; set by the caller, never sent.
        /// </summary>
        [JsonIgnore]
        public string MultiAIServerName { get; set; }
    }

    /// <summary>
    /// One registered image of an entry; ThumbnailKey fetches it from the thumbnail route.
    /// </summary>
    public class MatchingImageResponseItem
    {
        [JsonProperty(PropertyName = "thumbnail_key")]
        public string ThumbnailKey { get; set; }

        [JsonProperty(PropertyName = "image_id")]
        public string ImageId { get; set; }

        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }

        [JsonProperty(PropertyName = "image_representive")]
        public string ImageRepresentive { get; set; }
    }

    /// <summary>
    /// Body of a people matchinglist/list reply.
    /// </summary>
    public class SectionPeopleGetResponseBody : SectionListGetResponseBody<SectionPeopleGetResponseItem>
    {
    }

    /// <summary>
    /// A registered people rule: one value per attribute, the colour lists (with whether they are
    /// to be excluded), and the registered images.
    /// </summary>
    public class SectionPeopleGetResponseItem : SectionGetResponse
    {
        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }

        [JsonProperty(PropertyName = "age")]
        public string Age { get; set; }

        [JsonProperty(PropertyName = "hair_style")]
        public string HairStyle { get; set; }

        [JsonProperty(PropertyName = "hat")]
        public string HatType { get; set; }

        [JsonProperty(PropertyName = "upper_garment")]
        public string UpperGarment { get; set; }

        [JsonProperty(PropertyName = "lower_garment")]
        public string LowerGarment { get; set; }

        [JsonProperty(PropertyName = "bag")]
        public string Bag { get; set; }

        [JsonProperty(PropertyName = "bag_color")]
        public string BagColor { get; set; }

        [JsonProperty(PropertyName = "sunglasses")]
        public string Sunglasses { get; set; }

        [JsonProperty(PropertyName = "face_mask")]
        public string FaceMask { get; set; }

        [JsonProperty(PropertyName = "beard")]
        public string Beard { get; set; }

        [JsonProperty(PropertyName = "exclude_hair_color_select")]
        public string ExcludeHairColorSelect { get; set; }

        [JsonProperty(PropertyName = "exclude_upper_color_select")]
        public string ExcludeUpperColorSelect { get; set; }

        [JsonProperty(PropertyName = "exclude_lower_color_select")]
        public string ExcludeLowerColorSelect { get; set; }

        [JsonProperty(PropertyName = "exclude_bag_color_select")]
        public string ExcludeBagColorSelect { get; set; }

        [JsonProperty(PropertyName = "exclude_shoes_color_select")]
        public string ExcludeShoesColorSelect { get; set; }

        [JsonProperty(PropertyName = "day_night")]
        public string DayNight { get; set; }

        [JsonProperty(PropertyName = "matching_list_name")]
        public string MatchingListName { get; set; }

        [JsonProperty(PropertyName = "hair_color")]
        public List<string> HairColors { get; set; }

        [JsonProperty(PropertyName = "upper_color")]
        public List<string> UpperColors { get; set; }

        [JsonProperty(PropertyName = "lower_color")]
        public List<string> LowerColors { get; set; }

        [JsonProperty(PropertyName = "shoes_color")]
        public List<string> ShoesColors { get; set; }

        [JsonProperty(PropertyName = "cameras")]
        public List<Request.Models.CameraSectionItem> Cameras { get; set; }

        [JsonProperty(PropertyName = "image_id_list")]
        public List<MatchingImageResponseItem> ImageIdList { get; set; }
    }

    /// <summary>
    /// A registered vehicle rule. The older SectionVehicleGetReponseItem shape is not read by any
    /// caller; this is the one the vehicle list reply fills.
    /// </summary>
    public class SectionVehicleGetResponseItem : SectionGetResponse
    {
        [JsonProperty(PropertyName = "matching_list_name")]
        public string MatchingListName { get; set; }

        [JsonProperty(PropertyName = "cameras")]
        public List<Request.Models.CameraSectionItem> Cameras { get; set; }

        [JsonProperty(PropertyName = "vehicle_type")]
        public string VehicleType { get; set; }

        [JsonProperty(PropertyName = "vehicle_color")]
        public string VehicleColor { get; set; }

        [JsonProperty(PropertyName = "direction")]
        public string Direction { get; set; }

        [JsonProperty(PropertyName = "day_night")]
        public string DayNight { get; set; }

        [JsonProperty(PropertyName = "image_id_list")]
        public List<Request.MatchingRequest.SetMatchingRequest.VehicleImageItem> VehicleImageList { get; set; }
    }
}
