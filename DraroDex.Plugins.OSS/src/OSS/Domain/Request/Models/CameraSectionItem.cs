using System;
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Models.Class.SearchInterest;

namespace DraroDex.Plugins.OSS.Domain.Request.Models
{
    /// <summary>
    /// Camera item of search condition
    /// </summary>
    
    [Serializable]
    public class CameraSectionItem
    {
        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "srv_id")]
        public string ServerId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "camera_id")]
        public string CameraId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [JsonProperty(PropertyName = "location_info")]
        public LocationItem LocationInfo { get; set; }
    }
}
