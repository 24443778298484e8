using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Search condition of vehicle
    /// </summary>
    public class SectionVehicle : SectionSearch
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_type")]
        public List<string> VehicleType { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_color")]
        public List<string> VehicleColor { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_type_similarity")]
        public string  VehicleTypeSimilarity { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_color_similarity")]
        public string  VehicleColorSimilarity { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vehicle1_coordinate_x")]
        public  string Vehicle1CoordinateX { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vehicle1_coordinate_y")]
        public string Vehicle1CoordinateY { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vehicle1_width")]
        public string Vehicle1Width { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vehicle1_height")]
        public string Vehicle1Height { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "similarity")]
        public string Similarity { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "vlm")]
        public List<FreeTextSectionItem> FreeTextMatching { get; set; }
    }
}
