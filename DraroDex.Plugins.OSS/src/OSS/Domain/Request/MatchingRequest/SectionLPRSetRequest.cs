using System.Collections.Generic;
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Models;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest
{
    /// <summary>
    /// A plate-list rule of a matching list: which plate groups raise an alarm on which cameras.
    /// MatchingRule is "registered-plate" or "unregistered-plate".
    /// </summary>
    public class SectionLPRSetRequest
    {
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }

        [JsonProperty(PropertyName = "matching_list_name")]
        public string MatchingListName { get; set; }

        [JsonProperty(PropertyName = "matching_type")]
        public string MatchingType { get; set; }

        [JsonProperty(PropertyName = "matching_status")]
        public string MatchingStatus { get; set; }

        [JsonProperty(PropertyName = "target_group_list")]
        public List<string> TargetGroupList { get; set; }

        [JsonProperty(PropertyName = "matching_rule")]
        public string MatchingRule { get; set; }

        [JsonProperty(PropertyName = "remarks")]
        public string Remarks { get; set; }

        [JsonProperty(PropertyName = "expire_date")]
        public string ExpireDate { get; set; }

        [JsonProperty(PropertyName = "delete_type")]
        public string DeleteType { get; set; }
    }

    /// <summary>
    /// The same rule for OCR (genesis) codes.
    /// </summary>
    public class SectionOCRSetRequest : SectionLPRSetRequest
    {
    }
}
