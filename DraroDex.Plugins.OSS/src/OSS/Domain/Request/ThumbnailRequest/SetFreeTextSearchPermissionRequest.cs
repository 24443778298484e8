/*
 * Adds one field to BaseRequest: the user name, which its JsonProperty writes to JSON as
 * user_name.
 */
using DraroDex.Plugins.OSS.Domain.Request.Common;
namespace DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest 
{
    public class SetFreeTextSearchPermissionRequest : BaseRequest
    {
        /// <summary>
        /// 
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "user_name")]
        public string UserName { get; set; }
    }
}
