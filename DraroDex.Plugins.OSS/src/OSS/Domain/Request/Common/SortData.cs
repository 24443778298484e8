using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
    /// <summary>
    ///
    ///   Sort information
    /// </summary>
    public class SortData
    {
        /// <summary>
        ///     Attribute1
        /// </summary>
        [JsonProperty(PropertyName = "sort-item")]
        public string SortItem { get; set; }

        /// <summary>
        ///     Attribute2
        /// </summary>
        [JsonProperty(PropertyName = "asc-desc")]
        public string SortType { get; set; }
    }
}
