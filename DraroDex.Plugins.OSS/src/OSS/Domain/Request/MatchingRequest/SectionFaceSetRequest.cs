/*
 * Builds the JSON for a face entry. SectionFaceSetRequest carries the person's fields plus an
 * image_id_list of ImageIDListRequest items, one per face image. Every value is a string, numeric
 * ones included, so the caller formats numbers and dates as text before setting them. Newtonsoft
 * writes each value under the snake_case key named in its JsonProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest
{
    /// <summary>
    /// A face entry of a matching list: the person's details and the registered face images.
    /// </summary>
    public class SectionFaceSetRequest
    {
        [JsonProperty(PropertyName = "matching_list_id")]
        public string MatchingListId { get; set; }

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }

        [JsonProperty(PropertyName = "age")]
        public string Age { get; set; }

        [JsonProperty(PropertyName = "category")]
        public string Category { get; set; }

        [JsonProperty(PropertyName = "matching_status")]
        public string MatchingStatus { get; set; }

        [JsonProperty(PropertyName = "similarity")]
        public string Similarity { get; set; }

        [JsonProperty(PropertyName = "remarks")]
        public string Remarks { get; set; }

        [JsonProperty(PropertyName = "expire_date")]
        public string ExpireDate { get; set; }

        [JsonProperty(PropertyName = "delete_type")]
        public string DeleteType { get; set; }

        /// <summary>
        /// A nested list: each element serializes as one JSON object inside image_id_list, so a
        /// null list and an empty list differ on the wire.
        /// </summary>
        [JsonProperty(PropertyName = "image_id_list")]
        public List<ImageIDListRequest> ImageIDList { get; set; }
    }

    /// <summary>
    /// One registered face image: base64 image, face box, and whether it represents the entry.
    /// </summary>
    public class ImageIDListRequest
    {
        [JsonProperty(PropertyName = "image_id")]
        public string ImageId { get; set; }

        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }

        [JsonProperty(PropertyName = "image_representive")]
        public string ImageRepresentive { get; set; }

        /// <summary>
        /// The face box takes four separate strings: x and y here, width and height below.
        /// </summary>
        [JsonProperty(PropertyName = "face_coordinate_x")]
        public string FaceCoordinateX { get; set; }

        [JsonProperty(PropertyName = "face_coordinate_y")]
        public string FaceCoordinateY { get; set; }

        [JsonProperty(PropertyName = "face_width")]
        public string FaceWidth { get; set; }

        [JsonProperty(PropertyName = "face_height")]
        public string FaceHeight { get; set; }

        /// <summary>
        /// Feature and L2_norm are also strings; the property L2_norm maps to the key l2_norm.
        /// </summary>
        [JsonProperty(PropertyName = "feature")]
        public string Feature { get; set; }

        [JsonProperty(PropertyName = "l2_norm")]
        public string L2_norm { get; set; }
    }
}
