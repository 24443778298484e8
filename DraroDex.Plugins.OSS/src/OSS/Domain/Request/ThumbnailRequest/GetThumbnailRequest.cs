using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest
{
    /// <summary>
    /// 
    /// </summary>
    public class GetThumbnailRequest : BaseRequest
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "thumbnail-key")]
        public string ThumbnailKey { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "info")]
        public string ThumbnailInfo { get; set; }

    }
}
