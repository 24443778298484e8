/*
 * Carries only the app_type string, on top of whatever BaseRequest holds, for the OCR group
 * request.
 */
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.LPRGroupRequest
{
    public class GetOCRGroupRequest : BaseRequest
    {
        /// <summary>
        /// アプリ種別
        /// </summary>
        [JsonProperty(PropertyName = "app_type")]
        public string AppType { get; set; }
    }
}
