/*
 * Describes the JSON body of a request that reads matching settings. It holds a service id under
 * srv_id and one get-request object per detection section, and Newtonsoft.Json writes each of them
 * under the snake_case key given in its attribute.
 */
using DraroDex.Plugins.OSS.Domain.Request.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest
{
    public class GetMatchingRequests : BaseRequest
    {
        [JsonProperty(PropertyName = "srv_id")]
        public string SrvId { get; set; }
        
        [JsonProperty(PropertyName = "section_face")]
        public SectionFaceGetRequest SectionFace { get; set; }
        
        [JsonProperty(PropertyName = "section_people")]
        public SectionPeopleGetRequest SectionPeople { get; set; }

        [JsonProperty(PropertyName = "section_vehicle")]
        public SectionVehicleGetRequest SectionVehicle { get; set; }

        [JsonProperty(PropertyName = "section_lpr")]
        public SectionLPRGetRequest SectionLPR { get; set; }

        /// <summary>
        /// The OCR section is read and written under the key section_genesis, not a key built from
        /// its property name.
        /// </summary>
        [JsonProperty(PropertyName = "section_genesis")]
        public SectionOCRGetRequest SectionOCR { get; set; }

        [JsonProperty(PropertyName = "section_container")]
        public SectionContainerGetRequest SectionContainer { get; set; }
    }
}
