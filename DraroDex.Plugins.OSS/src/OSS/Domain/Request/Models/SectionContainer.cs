using Newtonsoft.Json;
using System.Collections.Generic;
using DraroDex.Plugins.OSS.Domain.Response.Models;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Search condition of container
    /// </summary>
    public class SectionContainer : SectionSearch
    {
        /// <summary>
        /// search camera
        /// </summary>
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }

        /// <summary>
        /// container code
        /// </summary>
        [JsonProperty(PropertyName = "license_plate")]
        public string ContainerCode { get; set; }

        /// <summary>
        /// size code
        /// </summary>
        [JsonProperty(PropertyName = "size_code")]
        public string SizeCode { get; set; }

        /// <summary>
        /// owner country code
        /// </summary>
        [JsonProperty(PropertyName = "owner_country_code")]
        public string CountryCode { get; set; }

        /// <summary>
        /// owner city
        /// </summary>
        [JsonProperty(PropertyName = "owner_city")]
        public string CityCode { get; set; }

        /// <summary>
        /// owner company
        /// </summary>
        [JsonProperty(PropertyName = "owner_company")]
        public string CompanyCode { get; set; }
    }
}
