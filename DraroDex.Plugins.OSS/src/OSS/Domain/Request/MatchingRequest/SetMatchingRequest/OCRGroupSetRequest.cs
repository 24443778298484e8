using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.MatchingRequest.SetMatchingRequest
{
    /// <summary>
    /// グループ情報編集データ　
    /// </summary>
    public class OCRGroupSetRequest : SectionSetRequest
    {
        /// <summary>
        /// グループ名
        /// </summary>
        [JsonProperty(PropertyName = "group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// アプリ種別
        /// </summary>
        [JsonProperty(PropertyName = "app_type")]
        public string AppType { get; set; }
    }
}
