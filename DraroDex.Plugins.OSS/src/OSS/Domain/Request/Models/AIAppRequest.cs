using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Response.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// 
    /// </summary>
    class AIAppRequest:BaseRequest
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "section_lpr")]
        public AIAppSectionLPR SectionLPR;
    }

    /// <summary>
    /// 
    /// </summary>
    public class AIAppSectionLPR
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "country")]
        public string Country;

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "brand")]
        public string Brand;

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "model")]
        public string Model;

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "all_list")]
        public string AllList;
    }
}
