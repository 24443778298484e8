/*
 * Paging parameters for fetching the results of a thumbnail search, serialized as "result-from"
 * and "result-count".
 */
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest
{
    /// <summary>
    /// 
    /// </summary>
    public class SearchThumbnailResultRequest : BaseRequest
    {
        /// <summary>
        /// 
        /// </summary>
        public SearchThumbnailResultRequest()
        {
            // Numbering starts at 1, so the defaults ask for items 1 through 100. Both values are
            // strings and are sent as JSON text, not numbers.
            ResultFrom = "1";
            ResultCount = "100";
        }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "result-from")]
        public string ResultFrom { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "result-count")]
        public string ResultCount { get; set; }
    }
}
