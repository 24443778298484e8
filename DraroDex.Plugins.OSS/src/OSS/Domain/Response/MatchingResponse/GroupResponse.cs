/*
 * Models the group replies for plates. A get reply carries group_list and a set reply carries one
 * group_id, each wrapped as the body of a DefaultResponse. The OCR and container types add
 * nothing, so all three kinds share one shape and differ only in type.
 */
using System.Collections.Generic;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;

namespace DraroDex.Plugins.OSS.Domain.Response.MatchingResponse
{
    /// <summary>
    /// A plate group (LPR, OCR or container, told apart by app_type).
    /// </summary>
    public class LPRGroupItemResponse
    {
        [JsonProperty(PropertyName = "group_id")]
        public string GroupID { get; set; }

        [JsonProperty(PropertyName = "group_name")]
        public string GroupName { get; set; }

        [JsonProperty(PropertyName = "app_type")]
        public string AppType { get; set; }
    }

    public class LPRGroupGetResponseBody
    {
        [JsonProperty(PropertyName = "group_list")]
        public List<LPRGroupItemResponse> LPRGroups { get; set; } = new List<LPRGroupItemResponse>();
    }

    public class LPRGroupSetResponseBody
    {
        [JsonProperty(PropertyName = "group_id")]
        public string GroupID { get; set; }
    }

    public class LPRGroupGetResponse : DefaultResponse<LPRGroupGetResponseBody>
    {
        public LPRGroupGetResponse()
        {
            // Sets ResultBody up front, so a new response has a body object rather than null.
            ResultBody = new LPRGroupGetResponseBody();
        }
    }

    public class LPRGroupSetResponse : DefaultResponse<LPRGroupSetResponseBody>
    {
        public LPRGroupSetResponse()
        {
            ResultBody = new LPRGroupSetResponseBody();
        }
    }

    /// <summary>
    /// Empty subclasses, so code that accepts the LPR types accepts these too.
    /// </summary>
    public class OCRGroupGetResponse : LPRGroupGetResponse
    {
    }

    public class OCRGroupSetResponse : LPRGroupSetResponse
    {
    }

    public class ContainerGroupGetResponse : LPRGroupGetResponse
    {
    }

    public class ContainerGroupSetResponse : LPRGroupSetResponse
    {
    }
}
