using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    /// <summary>
    /// 確認情報設定 リクエスト
    /// </summary>
    public class AlarmCheckRequest : BaseRequest
    {
        #region "JSON属性用"

        /// <summary>
        /// アラーム発生日時
        /// </summary>
        [JsonProperty(PropertyName = "alarm_date_time")]
        public string AlarmDateTime { get; set; }

        /// <summary>
        /// カメラID
        /// </summary>
        [JsonProperty(PropertyName = "camera_id")]
        public string CameraId { get; set; }

        /// <summary>
        /// 操作指定
        /// </summary>
        [JsonProperty(PropertyName = "command")]
        public string Command { get; set; }

        /// <summary>
        /// コメント
        /// </summary>
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }
        #endregion
    }
}
