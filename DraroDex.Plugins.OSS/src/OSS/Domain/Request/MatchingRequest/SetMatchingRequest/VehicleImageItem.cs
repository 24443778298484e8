using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest
{
    /// <summary>
    /// One image entry in a vehicle matching list. Every value, including the position and the
    /// percentage width and height, is a string. The server therefore receives JSON text rather
    /// than numbers, and callers must format numbers themselves.
    /// </summary>
    public class VehicleImageItem
    {
        #region \"レスポンスキー１レベル\"

        /// <summary>
        /// 画像ID
        /// </summary>
        [JsonProperty(PropertyName = "image_id")]
        public string ImageId { get; set; }

        /// <summary>
        /// 画像
        /// </summary>
        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }

        /// <summary>
        /// 画像左座標
        /// </summary>
        [JsonProperty(PropertyName = "coordinate_x")]
        public string CoordinateX { get; set; }

        /// <summary>
        /// 画像上座標
        /// </summary>
        [JsonProperty(PropertyName = "coordinate_y")]
        public string CoordinateY { get; set; }

        /// <summary>
        /// 画像幅(%)
        /// </summary>
        [JsonProperty(PropertyName = "width")]
        public string Width { get; set; }

        /// <summary>
        /// 画像高さ(%)
        /// </summary>
        [JsonProperty(PropertyName = "height")]
        public string Height { get; set; }
        #endregion

        // Added by helper "plugin": the key of the registered image when the item comes back in a
        // matching-list response (used to fetch the image with GET thumbnail).
        [JsonProperty(PropertyName = "thumbnail_key")]
        public string ThumbnailKey { get; set; }
    }
}
