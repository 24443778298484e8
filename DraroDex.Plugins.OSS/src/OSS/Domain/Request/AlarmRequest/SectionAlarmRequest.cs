/*
 * Base class for the alarm search sections, giving each derived section a cameras list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DraroDex.Plugins.OSS.Domain.Request.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;

namespace DraroDex.Plugins.OSS.Domain.Request.AlarmRequest
{
    /// <summary>
    /// セクション情報Base
    /// </summary>
    public class SectionAlarmRequest : BaseRequest
    {
        /// <summary>
        /// カメラリスト
        /// </summary>
        [JsonProperty(PropertyName = "cameras")]
        public List<CameraSectionItem> Cameras { get; set; }

        /// <summary>
        /// Starting with an empty list lets callers add cameras at once, and it serializes as an
        /// empty array rather than null.
        /// </summary>
        public SectionAlarmRequest()
        {
            this.Cameras = new List<CameraSectionItem>();
        }
    }
}
