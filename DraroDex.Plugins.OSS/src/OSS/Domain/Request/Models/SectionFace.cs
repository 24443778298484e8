/*
 * Describes the face section of a thumbnail search as a JSON body. Newtonsoft maps each property
 * to the snake_case key in its attribute. Every scalar value, including the face box and
 * similarity, is sent as a string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Face section of a thumbnail search: a search photo with its face box, or a registered
    /// matching list, compared at Similarity.
    /// </summary>
    public class SectionFace
    {
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }

        [JsonProperty(PropertyName = "search_thumbnail1")]
        public string SearchThumbnail1 { get; set; }

        /// <summary>
        /// The face box fields are plain strings, so callers format the numbers themselves; nothing
        /// here checks their range or that all four are set.
        /// </summary>
        [JsonProperty(PropertyName = "face1_coordinate_x")]
        public string Face1CoordinateX { get; set; }

        [JsonProperty(PropertyName = "face1_coordinate_y")]
        public string Face1CoordinateY { get; set; }

        [JsonProperty(PropertyName = "face1_width")]
        public string Face1Width { get; set; }

        [JsonProperty(PropertyName = "face1_height")]
        public string Face1Height { get; set; }

        [JsonProperty(PropertyName = "matching_list_id")]
        public string MatchingListId { get; set; }

        [JsonProperty(PropertyName = "category")]
        public string Category { get; set; }

        /// <summary>
        /// Also a string, sent exactly as the caller wrote it.
        /// </summary>
        [JsonProperty(PropertyName = "similarity")]
        public string Similarity { get; set; }
    }
}
