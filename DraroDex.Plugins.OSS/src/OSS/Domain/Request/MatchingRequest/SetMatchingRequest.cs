/*
 * Describes the JSON body of a request that changes matching settings. It mirrors the read
 * request, with the same keys but one set-request type for each section.
 */
using DraroDex.Plugins.OSS.Domain.Request.Common;
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest
{
    public class SetMatchingRequests : BaseRequest
    {
        /// <summary>
        /// This property is named SrvID here and SrvId in the read request, but both map to the
        /// srv_id key, so the JSON is the same.
        /// </summary>
        [JsonProperty(PropertyName = "srv_id")]
        public string SrvID { get; set; }

        [JsonProperty(PropertyName = "section_face")]
        /// <summary>
        /// Face 설정이 필요한 경우
        /// </summary>
        public SectionFaceSetRequest SectionFace { get; set; }
        
        [JsonProperty(PropertyName = "section_people")]
        /// <summary>
        /// Body, CCure 설정이 필요한 경우
        /// </summary> 
        public SectionPeopleSetRequest SectionPeople { get; set; }

        [JsonProperty(PropertyName = "section_vehicle")]
        public SectionVehicleSetRequest SectionVehicle { get; set; }

        [JsonProperty(PropertyName = "section_lpr")]
        public SectionLPRSetRequest SectionLPR { get; set; }

        /// <summary>
        /// As in the read request, the OCR section is written under the key section_genesis.
        /// </summary>
        [JsonProperty(PropertyName = "section_genesis")]
        public SectionOCRSetRequest SectionOCR { get; set; }

        [JsonProperty(PropertyName = "section_container")]
        public SectionContainerSetRequest SectionContainer { get; set; }
    }
}
