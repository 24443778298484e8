using Newtonsoft.Json;
using System.Collections.Generic;
using DraroDex.Plugins.OSS.Domain.Response.Models;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Search condition of lpr
    /// </summary>
    public class SectionLPR : SectionSearch
    {
        /// <summary>
        /// search camera
        /// </summary>
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }

        /// <summary>
        /// vehicle type
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_type")]
        public List<string> VehicleType { get; set; }

        /// <summary>
        /// vehicle color
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_color")]
        public List<string> VehicleColor { get; set; }

        /// <summary>
        /// licene plate
        /// </summary>
        [JsonProperty(PropertyName = "license_plate")]
        public string LicensePlate { get; set; }

        /// <summary>
        /// country
        /// </summary>
        [JsonProperty(PropertyName = "country_code")]
        public string Country { get; set; }

        /// <summary>
        /// state/province
        /// </summary>
        [JsonProperty(PropertyName = "issuing_entity")]
        public string State { get; set; }

        /// <summary>
        /// brand list
        /// </summary>
        [JsonProperty(PropertyName = "brand")]
        public string VehicleBrand { get; set; }

        /// <summary>
        /// model list
        /// </summary>
        [JsonProperty(PropertyName = "model")]
        public string VehicleModel { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "all_list")]
        public string AllList { get; set; }

    }
}
