using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest
{
    /// <summary>
    /// A people rule of a matching list, in the shape the people list reply gives it back.
    /// </summary>
    public class SectionPeopleSetRequest
    {
        [JsonProperty(PropertyName = "matching_list_name")]
        public string MatchingListName { get; set; }

        [JsonProperty(PropertyName = "matching_status")]
        public string MatchingStatus { get; set; }

        [JsonProperty(PropertyName = "remarks")]
        public string Remarks { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public List<string> Gender { get; set; }

        [JsonProperty(PropertyName = "age")]
        public List<string> Age { get; set; }
    }
}
