using System.Collections.Generic;
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Models;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest
{
    /// <summary>
    /// 補足一致リスト設定データ　コンテナ
    /// </summary>
    public class SectionContainerSetRequest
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
        public string MatchingName { get; set; }

        /// <summary>
        /// 遮断機制御利用設定
        /// </summary>
        [JsonProperty(PropertyName = "matching_status")]
        public string MatchingStatus { get; set; }

        /// <summary>
        /// 備考詳細
        /// </summary>
        [JsonProperty(PropertyName = "remarks")]
        public string Remarks { get; set; }

        /// <summary>
        /// 有効期限
        /// </summary>
        [JsonProperty(PropertyName = "expire_date")]
        public string ExpireDate { get; set; }

        /// <summary>
        /// 削除指定
        /// </summary>
        [JsonProperty(PropertyName = "delete_type")]
        public string DeleteType { get; set; }

        /// <summary>
        /// 一致リスト種別
        /// </summary>
        [JsonProperty(PropertyName = "matching_type")]
        public string MatchingType { get; set; }

        /// <summary>
        /// 対象グループリスト
        /// </summary>
        [JsonProperty(PropertyName = "target_group_list")]
        public List<string> TargetGroupList { get; set; }

        /// <summary>
        /// 通知条件
        /// </summary>
        [JsonProperty(PropertyName = "matching_rule")]
        public string MatchingRule { get; set; }

        /// <summary>
        /// サイズ
        /// </summary>
        [JsonProperty(PropertyName = "size_code")]
        public string SizeCode { get; set; }

        /// <summary>
        /// 所有する国籍
        /// </summary>
        [JsonProperty(PropertyName = "owner_country_code")]
        public string OwnerCountryCode { get; set; }

        /// <summary>
        /// 所有する市町村
        /// </summary>
        [JsonProperty(PropertyName = "owner_city")]
        public string OwnerCity { get; set; }

        /// <summary>
        /// 所有している会社
        /// </summary>
        [JsonProperty(PropertyName = "owner_company")]
        public string OwnerCompany { get; set; }
    }
}
