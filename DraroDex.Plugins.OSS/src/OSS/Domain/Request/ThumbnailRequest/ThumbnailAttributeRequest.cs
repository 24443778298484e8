/*
 * Body of a thumbnail attribute request: a type, a Base64 image and two boxes, the main area and
 * an upper-body area, each given as coordinates and size.
 */
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest

{
    /// <summary>
    /// Every value, sizes and coordinates included, is a string, so it is sent as JSON text rather
    /// than as numbers.
    /// </summary>
    public class ThumbnailAttributeRequest :BaseRequest
    {
        [JsonProperty(PropertyName = "type")]
        public string RequestType { get; set; }

        /// <summary>
        /// The image goes inline as Base64 text under "image", so the body grows by about a third
        /// over the raw image bytes.
        /// </summary>
        [JsonProperty(PropertyName = "image")]
        public string Base64Image { get; set; }


        [JsonProperty(PropertyName = "width")]
        public string Width { get; set; }

        [JsonProperty(PropertyName = "height")]
        public string Height { get; set; }

        [JsonProperty(PropertyName = "coordinate_x")]
        public string CoordinateX { get; set; }

        [JsonProperty(PropertyName = "coordinate_y")]
        public string CoordinateY { get; set; }

        /// <summary>
        /// The "1" in the property names does not appear in the JSON; these map to the upperbody_*
        /// keys.
        /// </summary>
        [JsonProperty(PropertyName = "upperbody_coordinate_x")]
        public string Upperbody1CoordinateX { get; set; }
        [JsonProperty(PropertyName = "upperbody_coordinate_y")]
        public string Upperbody1CoordinateY { get; set; }

        [JsonProperty(PropertyName = "upperbody_width")]
        public string Upperbody1Width { get; set; }
        [JsonProperty(PropertyName = "upperbody_height")]
        public string Upperbody1Height { get; set; }


    }

}
