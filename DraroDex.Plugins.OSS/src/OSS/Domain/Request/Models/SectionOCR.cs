using Newtonsoft.Json;
using System.Collections.Generic;
using DraroDex.Plugins.OSS.Domain.Response.Models;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Search condition of ocr
    /// </summary>
    public class SectionOCR : SectionSearch
    {
        /// <summary>
        /// search camera
        /// </summary>
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }

        /// <summary>
        /// license plate
        /// </summary>
        [JsonProperty(PropertyName = "license_plate")]
        public string LicensePlate { get; set; }
    }
}
