using DraroDex.Plugins.OSS.Domain.Request.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest
{
    /// <summary>
    /// Reads matching settings from the server named by srv_id, section by section.
    /// </summary>
    public class GetMatchingRequest : BaseRequest
    {
        /// <summary>
        /// Field name must stay srv_id to match the set request.
        /// </summary>
        [JsonProperty(PropertyName = "srv_id")]
        public string SrvId { get; set; }
        
        [JsonProperty(PropertyName = "section_face")]
        public SectionFaceGetRequest SectionFace { get; set; }
        
        [JsonProperty(PropertyName = "section_people")]
        public SectionPeopleGetRequest SectionPeople { get; set; }
    }
}
