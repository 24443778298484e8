/*
 * Request carrying search_session_id; with no JsonProperty, Newtonsoft's default naming writes it
 * under exactly that name.
 */
using DraroDex.Plugins.OSS.Domain.Request.Common;
namespace DraroDex.Plugins.OSS.Domain.Request.ThumbnailRequest 
{
    public class CancelSearchThumbnailRequest : BaseRequest
    {
        /// <summary>
        /// 
        /// </summary>
        public string search_session_id { get; set; }
    }
}
