using System.Collections.Generic;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.Models
{
    /// <summary>
    /// Reply of v1.1/ai-app/info: for the LPR app, the vehicle brands and models it can tell apart.
    /// </summary>
    public class AIAppResponse : DefaultResponse<AIAppResponseBody>
    {
        public AIAppResponse()
        {
            ResultBody = new AIAppResponseBody();
        }
    }

    public class AIAppResponseBody
    {
        [JsonProperty(PropertyName = "section_lpr")]
        public AIAppLPRResponse SectionLPR { get; set; }
    }

    public class AIAppLPRResponse
    {
        [JsonProperty(PropertyName = "brand")]
        public List<string> Brand { get; set; }

        [JsonProperty(PropertyName = "model")]
        public List<string> Model { get; set; }

        // Added by helper "plugin": the brand list with each brand's models (asked for with all_list = "on").
        [JsonProperty(PropertyName = "all_list")]
        public List<DraroDex.Plugins.OSS.Models.Class.DataItem> AllList { get; set; }
    }
}
