/*
 * Asks for a page of alarm search results by start position and count. Both values are strings,
 * sent as result_from and result_count.
 */
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    /// <summary>
    /// 警告ログ検索結果取得のリクエスト用Bean
    /// </summary>
    public class AlarmSearchResultRequest : BaseRequest
    {
        #region "JSOＮ属性用"

        /// <summary>
        /// 取得開始位置
        /// </summary>
        [JsonProperty(PropertyName = "result_from")]
        public string ResultFrom { get; set; }

        /// <summary>
        /// 取得件数
        /// </summary>
        [JsonProperty(PropertyName = "result_count")]
        public string ResultCount { get; set; }

        #endregion

        /// <summary>
        /// With these defaults, a request left untouched asks for 100 results starting at position
        /// 1.
        /// </summary>
        public AlarmSearchResultRequest()
        {
            this.ResultFrom = "1";
            this.ResultCount = "100";
        }
    }
}
