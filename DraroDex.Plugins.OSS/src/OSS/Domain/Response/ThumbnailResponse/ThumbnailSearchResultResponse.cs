/*
 * Models thumbnail search results and converts a vehicle thumbnail response into the general
 * ThumbnailResponse shape. ThumbnailSearchResponse carries a search session id.
 * ThumbnailSearchResultResponse carries an id under the same key, together with a count and the
 * matched items. ConvertToDetectInfoThumbnailResponse builds a new ThumbnailResponse and copies
 * fields across by reference. It maps the vehicle colour and type lists to new names and replaces
 * null or empty lists with empty ones.
 */
using System.Collections.Generic;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.ThumbnailResponse
{
    public class ThumbnailSearchResultResponse : DefaultResponse<ThumbnailResultResponse>
    {
        public ThumbnailSearchResultResponse() : base()
        {
            ResultBody = new ThumbnailResultResponse();
        }
    }

    public class ThumbnailResultResponse
    {
        [JsonProperty(PropertyName = "search_session_id")]
        public string SessionId { get; set; }
        /// <summary>
        /// result_count is a string and is not checked against the length of search_result.
        /// </summary>
        [JsonProperty(PropertyName = "result_count")]
        public string ResultCount { get; set; }
        [JsonProperty(PropertyName = "search_result")]
        public List<ThumbnailItemResult> SearchResult { get; set; }
    }

    /// <summary>
    /// One matched item. Coordinates, sizes and similarity stay as strings, and the upper-body,
    /// face and plain coordinate sets are separate fields, each of which may be absent.
    /// </summary>
    public class ThumbnailItemResult
    {
        [JsonProperty(PropertyName = "shot_date_time")]
        public string ShotDatetime { get; set; }
        [JsonProperty(PropertyName = "point_id")]
        public string PointId { get; set; }
        [JsonProperty(PropertyName = "camera_id")]
        public string CameraId { get; set; }
        [JsonProperty(PropertyName = "system_type")]
        public string SystemType { get; set; }
        [JsonProperty(PropertyName = "srv_id")]
        public string ServerId { get; set; }
        [JsonProperty(PropertyName = "source_type")]
        public string SourceType { get; set; }
        [JsonProperty(PropertyName = "degree_of_similarity")]
        public string DegreeOfSimilarity { get; set; }
        [JsonProperty(PropertyName = "object_id")]
        public string ObjectID { get; set; }
        [JsonProperty(PropertyName = "thumbnail_key")]
        public string ThumbnailKey { get; set; }
        [JsonProperty(PropertyName = "upperbody_coordinate_x")]
        public string UpperBodyCoordinateX { get; set; }
        [JsonProperty(PropertyName = "upperbody_coordinate_y")]
        public string UpperBodyCoordinateY { get; set; }
        [JsonProperty(PropertyName = "upperbody_width")]
        public string UpperBodyWidth { get; set; }
        [JsonProperty(PropertyName = "upperbody_height")]
        public string UpperBodyHeight { get; set; }
        [JsonProperty(PropertyName = "face_coordinate_x")]
        public string FaceCoordinateX { get; set; }
        [JsonProperty(PropertyName = "face_coordinate_y")]
        public string FaceCoordinateY { get; set; }
        [JsonProperty(PropertyName = "face_width")]
        public string FaceWidth { get; set; }
        [JsonProperty(PropertyName = "face_height")]
        public string FaceHeight { get; set; }
        [JsonProperty(PropertyName = "coordinate_x")]
        public string CoordinateX { get; set; }
        [JsonProperty(PropertyName = "coordinate_y")]
        public string CoordinateY { get; set; }
        /// <summary>
        /// Null when the JSON omits high_score_attribute, because nothing here creates an empty
        /// list.
        /// </summary>
        [JsonProperty(PropertyName = "high_score_attribute")]
        public List<HighScoreAttribute> HighScoreAttribute { get; set; }
        [JsonProperty(PropertyName = "thumbnail_key_plate")]
        public string ThumbnailKeyPlate { get; set; }
        /// <summary>
        /// These two have no JsonProperty attribute, so Json.NET reads and writes them under the
        /// keys ServerIp and MultiAIServerName.
        /// </summary>
        public string ServerIp { get; set; }
        public string MultiAIServerName { get; set; }
        /// <summary>
        /// JsonIgnore keeps these three out of both serialization and deserialization, so only code
        /// can set them.
        /// </summary>
        [JsonIgnore]
        public string PlaybackStartFrom { get; set; }
        [JsonIgnore]
        public string DemoVideoFileName { get; set; }
        [JsonIgnore]
        public string DemoThumbFileName { get; set; }
    }
    /// <summary>
    /// An item/value pair in which the value is a string, not a parsed score.
    /// </summary>
    public class HighScoreAttribute
    {
        [JsonProperty("item")]
        public string AttributeItem { get; set; }
        [JsonProperty("value")]
        public string AttributeValue { get; set; }
    }
    /// <summary>
    /// The result body holds only the session id and is created up front, so SessionId can be set
    /// directly.
    /// </summary>
    public class ThumbnailSearchResponse : DefaultResponse<SearchSession>
    {
        public ThumbnailSearchResponse() : base()
        {
            ResultBody = new SearchSession();
        }
    }

    /// <summary>
    /// The person-style thumbnail result; VehicleThumbnailResponse converts into this type.
    /// </summary>
    public class ThumbnailResponse : DefaultResponse<DetectInfoThumbnailResponse>
    {
        public ThumbnailResponse() : base()
        {
            ResultBody = new DetectInfoThumbnailResponse();
        }
    }
    /// <summary>
    /// Its result body names the colour and type lists VehicleColorObject and VehicleTypeObject,
    /// and the conversion below maps them to VehicleColors and VehicleTypes.
    /// </summary>
    public class VehicleThumbnailResponse : DefaultResponse<DetectInfoVehicleThumbnailResponse>
    {
        public VehicleThumbnailResponse() : base()
        {
            ResultBody = new DetectInfoVehicleThumbnailResponse();
        }
        /// <summary>
        /// Builds a ThumbnailResponse from this vehicle response. For example, a VehicleColorObject
        /// that is null or has 0 entries gives VehicleColors as a new empty list. A list with 2
        /// entries is passed on as the same list object, so later edits show up in both responses.
        /// </summary>
        public ThumbnailResponse ConvertToDetectInfoThumbnailResponse()
        {
            ThumbnailResponse resp = new ThumbnailResponse();
            // Assigns the same Body object rather than a copy, so changing the status or details
            // on either response changes both.
            resp.StatusBody = this.StatusBody;
            // When ThumbnailImage is null, the target keeps whatever its newly constructed result
            // body holds.
            if (this.ResultBody.ThumbnailImage != null)
            {
                resp.ResultBody.ThumbnailImage = this.ResultBody.ThumbnailImage;
            }

            // Because of the Count check, an empty source list falls to the else branch and the
            // target gets a fresh list instead of sharing it; the result is never null.
            if (this.ResultBody.VehicleColorObject != null && this.ResultBody.VehicleColorObject.Count > 0)
            {
                resp.ResultBody.VehicleColors = this.ResultBody.VehicleColorObject;
            }
            else
            {
                resp.ResultBody.VehicleColors = new List<VehicleColorThumbnailResponse>();
            }

            if (this.ResultBody.VehicleTypeObject != null && this.ResultBody.VehicleTypeObject.Count > 0)
            {
                resp.ResultBody.VehicleTypes = this.ResultBody.VehicleTypeObject;
            }
            else
            {
                resp.ResultBody.VehicleTypes = new List<VehicleTypeThumbnailResponse>();
            }
            // The rest are plain assignments: nulls pass through unchanged, reference values are
            // shared, and no default is substituted. A field added to both result types has to be
            // added here as well, or it is dropped by the conversion.
            resp.ResultBody.Genders = this.ResultBody.Genders;
            resp.ResultBody.Ages = this.ResultBody.Ages;
            resp.ResultBody.HairStyles = this.ResultBody.HairStyles;
            resp.ResultBody.HairColors = this.ResultBody.HairColors;
            resp.ResultBody.UpperGarments = this.ResultBody.UpperGarments;
            resp.ResultBody.UpperColors = this.ResultBody.UpperColors;
            resp.ResultBody.LowerGarments = this.ResultBody.LowerGarments;
            resp.ResultBody.LowerColors = this.ResultBody.LowerColors;
            resp.ResultBody.Bags = this.ResultBody.Bags;
            resp.ResultBody.BagColors = this.ResultBody.BagColors;
            resp.ResultBody.ShoesColors = this.ResultBody.ShoesColors;
            resp.ResultBody.Sunglasses = this.ResultBody.Sunglasses;
            resp.ResultBody.FaceMasks = this.ResultBody.FaceMasks;
            resp.ResultBody.Beards = this.ResultBody.Beards;
            resp.ResultBody.WholeBody = this.ResultBody.WholeBody;
            resp.ResultBody.UpperBody = this.ResultBody.UpperBody;
            resp.ResultBody.Face = this.ResultBody.Face;
            resp.ResultBody.RecommendedSize = this.ResultBody.RecommendedSize;
            resp.ResultBody.Daynight = this.ResultBody.Daynight;
            resp.ResultBody.Direction = this.ResultBody.Direction;
            resp.ResultBody.GraphicsObjectID = this.ResultBody.GraphicsObjectID;
            resp.ResultBody.Likelihood = this.ResultBody.Likelihood;
            resp.ResultBody.LicensePlateNumber = this.ResultBody.LicensePlateNumber;
            resp.ResultBody.LicensePlateCountry = this.ResultBody.LicensePlateCountry;
            resp.ResultBody.LicensePlateState = this.ResultBody.LicensePlateState;
            resp.ResultBody.PlateState = this.ResultBody.PlateState;
            resp.ResultBody.VehicleBrand = this.ResultBody.VehicleBrand;
            resp.ResultBody.VehicleModel = this.ResultBody.VehicleModel;
            resp.ResultBody.VehicleColor = this.ResultBody.VehicleColor;
            resp.ResultBody.VehicleType = this.ResultBody.VehicleType;
            resp.ResultBody.SizeCode = this.ResultBody.SizeCode;
            resp.ResultBody.CountryCode = this.ResultBody.CountryCode;
            resp.ResultBody.OwnerCity = this.ResultBody.OwnerCity;
            resp.ResultBody.OwnerCompany = this.ResultBody.OwnerCompany;

            return resp;
        }
    }
}
