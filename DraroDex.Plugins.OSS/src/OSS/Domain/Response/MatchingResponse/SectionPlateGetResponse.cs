using System.Collections.Generic;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
    /// <summary>
    /// A rule of the plate, code and container matching lists: its type and rule, the groups it
    /// watches, and on which cameras.
    /// </summary>
    public class SectionRuleGetResponse : SectionGetResponse
    {
        [JsonProperty(PropertyName = "matching_type")]
        public string MatchingType { get; set; }

        [JsonProperty(PropertyName = "matching_rule")]
        public string MatchingRule { get; set; }

        [JsonProperty(PropertyName = "target_group_list")]
        public List<string> TargetGroups { get; set; }

        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }
    }

    /// <summary>
    /// One plate-list rule of the LPR matching lists: the plate groups it watches, on which cameras,
    /// and whether registered or unregistered plates raise the alarm.
    /// </summary>
    public class SectionLPRGetResponseItem : SectionRuleGetResponse
    {
        [JsonProperty(PropertyName = "matching_list_name")]
        public string MatchingName { get; set; }

        [JsonProperty(PropertyName = "country_code")]
        public string CountryCode { get; set; }

        [JsonProperty(PropertyName = "issuing_entity")]
        public string IssuingEntity { get; set; }

        [JsonProperty(PropertyName = "direction")]
        public string Direction { get; set; }

        [JsonProperty(PropertyName = "speed")]
        public string Speed { get; set; }

        [JsonProperty(PropertyName = "vehicle_type")]
        public string VehicleType { get; set; }

        [JsonProperty(PropertyName = "vehicle_color")]
        public string VehicleColor { get; set; }

        [JsonProperty(PropertyName = "brand")]
        public string VehicleBrand { get; set; }

        [JsonProperty(PropertyName = "model")]
        public string VehicleModel { get; set; }

        [JsonProperty(PropertyName = "day_night")]
        public string DayNight { get; set; }
    }

    /// <summary>
    /// The same rule for OCR (genesis) codes.
    /// </summary>
    public class SectionOCRGetResponseItem : SectionLPRGetResponseItem
    {
    }

    /// <summary>
    /// A container-code rule: which code groups raise an alarm on which cameras, with the owner and
    /// size filters.
    /// </summary>
    public class SectionContainerResponseItem : SectionRuleGetResponse
    {
        /// <summary>The entry's id (matching_list_id) under the name the container screens use.</summary>
        [JsonIgnore]
        public string MatchingListId
        {
            get { return matchingListId; }
            set { matchingListId = value; }
        }

        [JsonProperty(PropertyName = "matching_list_name")]
        public string MatchingListName { get; set; }

        [JsonProperty(PropertyName = "size_code")]
        public string SizeCode { get; set; }

        [JsonProperty(PropertyName = "owner_country_code")]
        public string OwnerCountryCode { get; set; }

        [JsonProperty(PropertyName = "owner_city")]
        public string OwnerCity { get; set; }

        [JsonProperty(PropertyName = "owner_company")]
        public string OwnerCompany { get; set; }
    }

    /// <summary>
    /// Body of a matchinglist/list reply: the count the server found and the entries of one kind.
    /// </summary>
    public class SectionListGetResponseBody<T>
    {
        [JsonProperty(PropertyName = "result_count")]
        public string ResultCount { get; set; }

        [JsonProperty(PropertyName = "system_type")]
        public string SystemType { get; set; }

        [JsonProperty(PropertyName = "matching_list")]
        public List<T> MatchingList { get; set; } = new List<T>();
    }

    public class SectionLPRGetResponse : DefaultResponse<SectionListGetResponseBody<SectionLPRGetResponseItem>>
    {
        public SectionLPRGetResponse()
        {
            ResultBody = new SectionListGetResponseBody<SectionLPRGetResponseItem>();
        }
    }

    public class SectionOCRGetResponse : DefaultResponse<SectionListGetResponseBody<SectionOCRGetResponseItem>>
    {
        public SectionOCRGetResponse()
        {
            ResultBody = new SectionListGetResponseBody<SectionOCRGetResponseItem>();
        }
    }

    public class SectionContainerGetResponse : DefaultResponse<SectionListGetResponseBody<SectionContainerResponseItem>>
    {
        public SectionContainerGetResponse()
        {
            ResultBody = new SectionListGetResponseBody<SectionContainerResponseItem>();
        }
    }
}
