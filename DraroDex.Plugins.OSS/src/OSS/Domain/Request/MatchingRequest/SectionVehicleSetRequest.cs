/*
 * Describes the vehicle settings for a matching list: cameras, the list name, a single image with
 * its thumbnail key, vehicle type, colour, an excluded colour, direction and day or night. It also
 * holds a list of registered images. It derives from SectionSetRequest, and its own fields are all
 * strings except the two lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest
{
    /// <summary>
    /// 補足一致リスト設定データ　車両
    /// </summary>
    public class SectionVehicleSetRequest : SectionSetRequest
    {
        /// <summary>
        /// カメラリスト
        /// </summary>
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }

        /// <summary>
        /// 一致リスト名
        /// </summary>
        [JsonProperty(PropertyName = "matching_list_name")]
        public string MatchingListName { get; set; }

        /// <summary>
        /// 車両画像
        /// </summary>
        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }

        /// <summary>
        /// 検知情報キー
        /// </summary>
        [JsonProperty(PropertyName = "thumbnail_key")]
        public string ThumbnailKey { get; set; }

        /// <summary>
        /// 車両種別
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_type")]
        public string VehicleType { get; set; }

        /// <summary>
        /// 車両色
        /// </summary>
        [JsonProperty(PropertyName = "vehicle_color")]
        public string VehicleColor { get; set; }

        /// <summary>
        /// 車両色（除外）
        /// </summary>
        [JsonProperty(PropertyName = "exclude_vehicle_color_select")]
        public string ExcludeVehicleColorSelect { get; set; }

        /// <summary>
        /// 進行方向
        /// </summary>
        [JsonProperty(PropertyName = "direction")]
        public string Direction { get; set; }

        /// <summary>
        /// 日夜
        /// </summary>
        [JsonProperty(PropertyName = "day_night")]
        public string DayNight { get; set; }

        /// <summary>
        /// The list is sent under image_id_list even though the property is named VehicleImage.
        /// Each VehicleImageItem carries its image id, image, box values and thumbnail key. Cameras
        /// here has no initializer, unlike in SectionAlarmRequest, so it stays null unless
        /// assigned.
        /// </summary>
        [JsonProperty(PropertyName = "image_id_list")]
        public List<VehicleImageItem> VehicleImage { get; set; }
    }
}
