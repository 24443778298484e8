/*
 * Defines the people section of a thumbnail search request. Newtonsoft serializes it under the
 * snake_case keys in its JsonProperty attributes, on top of whatever SectionSearch contributes.
 * Values are plain strings and string lists, so thresholds and coordinates reach the server as
 * text that the caller formats. Each attribute list has a matching *_similarity string, so adding
 * an attribute means adding both properties.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// People section of a thumbnail search. Each attribute list holds the wanted values (for
    /// example gender ["male"]) and its *Similarity the threshold; Exclude*Select "yes" turns a
    /// colour list into colours to leave out. A search by photo sends the base64 thumbnail with
    /// the whole-body box, or the object_id, camera_id and shot_date_time of a found thumbnail.
    /// </summary>
    public class SectionPeople : SectionSearch
    {
        /// <summary>
        /// Every list from here down to Bread pairs with the like-named *Similarity string further
        /// down, for example Gender ["male"] with GenderSimilarity.
        /// </summary>
        [JsonProperty(PropertyName = "gender")]
        public List<string> Gender { get; set; }
        [JsonProperty(PropertyName = "age")]
        public List<string> Age { get; set; }
        [JsonProperty(PropertyName = "hair_style")]
        public List<string> HairStyle { get; set; }
        [JsonProperty(PropertyName = "hair_color")]
        public List<string> HairColor { get; set; }
        /// <summary>
        /// The C# name HatTypes differs from its key; only the JsonProperty value reaches the JSON,
        /// so the key stays hat.
        /// </summary>
        [JsonProperty(PropertyName = "hat")]
        public List<string> HatTypes { get; set; }
        [JsonProperty(PropertyName = "upper_garment")]
        public List<string> UpperGarment { get; set; }
        [JsonProperty(PropertyName = "upper_color")]
        public List<string> UpperColor { get; set; }
        [JsonProperty(PropertyName = "lower_garment")]
        public List<string> LowerGarment { get; set; }
        [JsonProperty(PropertyName = "lower_color")]
        public List<string> LowerColor { get; set; }
        [JsonProperty(PropertyName = "bag")]
        public List<string> Bag { get; set; }
        [JsonProperty(PropertyName = "bag_color")]
        public List<string> BagColor { get; set; }
        [JsonProperty(PropertyName = "shoes_color")]
        public List<string> ShoesColor { get; set; }
        [JsonProperty(PropertyName = "sunglasses")]
        public List<string> Sunglasses { get; set; }
        [JsonProperty(PropertyName = "face_mask")]
        public List<string> FaceMask { get; set; }
        /// <summary>
        /// Bread holds the beard values; it maps to the key beard and pairs with BeardSimilarity.
        /// </summary>
        [JsonProperty(PropertyName = "beard")]
        public List<string> Bread { get; set; }
        /// <summary>
        /// The thresholds are strings, so the caller formats each number as text before setting it.
        /// </summary>
        [JsonProperty(PropertyName = "gender_similarity")]
        public string GenderSimilarity { get; set; }
        [JsonProperty(PropertyName = "age_similarity")]
        public string AgeSimilarity { get; set; }
        [JsonProperty(PropertyName = "hair_style_similarity")]
        public string HairStyleSimilarity { get; set; }
        [JsonProperty(PropertyName = "hair_color_similarity")]
        public string HairColorSimilarity { get; set; }
        [JsonProperty(PropertyName = "hat_similarity")]
        public string HatSimilarity { get; set; }
        [JsonProperty(PropertyName = "upper_garment_similarity")]
        public string UpperGarmentSimilarity { get; set; }
        [JsonProperty(PropertyName = "upper_color_similarity")]
        public string UpperColorSimilarity { get; set; }
        [JsonProperty(PropertyName = "lower_garment_similarity")]
        public string LowerGarmentSimilarity { get; set; }
        [JsonProperty(PropertyName = "lower_color_similarity")]
        public string LowerColorSimilarity { get; set; }
        [JsonProperty(PropertyName = "bag_similarity")]
        public string BagSimilarity { get; set; }
        [JsonProperty(PropertyName = "bag_color_similarity")]
        public string BagColorSimilarity { get; set; }
        [JsonProperty(PropertyName = "shoes_color_similarity")]
        public string ShoesColorSimilarity { get; set; }
        [JsonProperty(PropertyName = "sunglasses_similarity")]
        public string SunglassesSimilarity { get; set; }
        [JsonProperty(PropertyName = "face_mask_similarity")]
        public string FaceMaskSimilarity { get; set; }
        [JsonProperty(PropertyName = "beard_similarity")]
        public string BeardSimilarity { get; set; }
        /// <summary>
        /// Only five lists have an exclude flag: hair, upper, lower, bag and shoes colour.
        /// HairStyle, the garments, Bag and the yes/no attributes have none.
        /// </summary>
        [JsonProperty(PropertyName = "exclude_hair_color_select")]
        public string ExcludeHairColorSelect { get; set; }
        [JsonProperty(PropertyName = "exclude_upper_color_select")]
        public string ExcludeUpperColorSelect { get; set; }
        [JsonProperty(PropertyName = "exclude_lower_color_select")]
        public string ExcludeLowerColorSelect { get; set; }
        [JsonProperty(PropertyName = "exclude_bag_color_select")]
        public string ExcludeBagColorSelect { get; set; }
        [JsonProperty(PropertyName = "exclude_shoes_color_select")]
        public string ExcludeShoesColorSelect { get; set; }
        /// <summary>
        /// Similarity is a single string, separate from the per-attribute thresholds above.
        /// </summary>
        [JsonProperty(PropertyName = "face_recognition")]
        public string FaceRecognition { get; set; }
        [JsonProperty(PropertyName = "similarity")]
        public string Similarity { get; set; }
        [JsonProperty(PropertyName = "object_id")]
        public string ObjectID { get; set; }
        [JsonProperty(PropertyName = "camera_id")]
        public string CameraID { get; set; }
        [JsonProperty(PropertyName = "shot_date_time")]
        public string ShotDateTime { get; set; }
        [JsonProperty(PropertyName = "search_thumbnail")]
        public string Base64SearchThumbnail { get; set; }
        /// <summary>
        /// The whole-body box is four strings, x, y, width and height, that locate the body within
        /// the image in Base64SearchThumbnail.
        /// </summary>
        [JsonProperty(PropertyName = "wholebody_coordinate_x")]
        public string WholebodyCoordinateX { get; set; }
        [JsonProperty(PropertyName = "wholebody_coordinate_y")]
        public string WholebodyCoordinateY { get; set; }
        [JsonProperty(PropertyName = "wholebody_width")]
        public string WholebodyWidth { get; set; }
        [JsonProperty(PropertyName = "wholebody_height")]
        public string WholebodyHeight { get; set; }
        /// <summary>
        /// Both lists hold nested objects; FreeTextMatching is written under the key vlm, so its C#
        /// name never appears in the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }
        [JsonProperty(PropertyName = "vlm")]
        public List<FreeTextSectionItem> FreeTextMatching { get; set; }
    }
}
