using Newtonsoft.Json;
using System.Collections.Generic;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Search condition of CameraInfo
    /// </summary>
    public class CameraInfoRequest : BaseRequest
    {
        /// <summary>
        ///
        /// </summary>
        [JsonProperty(PropertyName = "srv_id")]
        public List<string> SrvId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }
}
