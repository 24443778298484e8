/*
 * Body of a thumbnail search: a date range, sort order, periodicity and one optional condition
 * section per kind of target. The section types set the JSON names the server reads, and several
 * differ from the C# names.
 */
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Request.Models;

namespace DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest
{
    /// <summary>
    /// 
    /// </summary>
    public class ThumbnailSearchRequest : BaseRequest
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "section_lpr")]
        public SectionLPR SectionLPR;

        /// <summary>
        /// The OCR section goes out under "section_genesis", not a name built from "ocr".
        /// SectionLPR, SectionOCR and SectionContainer are public fields rather than properties,
        /// and Newtonsoft serializes them all the same.
        /// </summary>
        [JsonProperty(PropertyName = "section_genesis")]
        public SectionOCR SectionOCR;

        /// <summary>
        /// The container section sends its container code under "license_plate", the same key the
        /// LPR section uses for the plate.
        /// </summary>
        [JsonProperty(PropertyName = "section_container")]
        public SectionContainer SectionContainer;


        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "date_from")]
        public string DateFrom { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "date_to")]
        public string DateTo { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "sort")]
        public SortData Sort { get; set; }

        /// <summary>
        ///
        /// </summary>
        [JsonProperty(PropertyName = "section_face")]
        public SectionFace SectionFace { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "section_people")]
        public SectionPeople SectionPeople { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "section_vehicle")]
        public SectionVehicle SectionVehicle { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "periodicity")]
        public SectionPeriodicity SectionPeriodicity { get; set; }
    }
}
