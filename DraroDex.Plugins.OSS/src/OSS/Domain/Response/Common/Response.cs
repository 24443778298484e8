/*
 * Defines the JSON envelope that all the response models share. Every response carries a
 * status_body with a status string and a list of per-item details, and DefaultResponse<T> adds a
 * typed result_body. The constructors create Body and its Details list up front, so a newly built
 * response has no null there until deserialized JSON replaces them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DraroDex.Plugins.OSS.Domain.Response.Common
{
    public class Body
    {
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "details")]
        public List<ItemDetails> Details { get; set; }

        public Body()
        {
            Details = new List<ItemDetails>();
        }
    }

    public class ItemDetails
    {
        [JsonProperty(PropertyName = "srv_id")]
        public string SrvId { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class BaseResponse
    {
        [JsonProperty(PropertyName = "status_body")]
        public Body StatusBody { get; set; }

        public BaseResponse()
        {
            StatusBody = new Body();
        }

        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public virtual string ToFormattedJson()
        {
            // Serializes with the same settings as ToJson, then parses the result into a JToken
            // only to write it out again indented.
            return JToken.Parse(JsonConvert.SerializeObject(this)).ToString(Formatting.Indented);
        }
    }

    public abstract class DefaultResponse<T> : BaseResponse
    {
        [JsonProperty(PropertyName = "result_body")]
        public T ResultBody { get; set; }

        protected DefaultResponse() : base()
        {
        }
    }
}
