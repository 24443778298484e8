/*
 * Models the camera listing returned in result_body, nested as system types, then servers, then
 * cameras. CameraInfoResponse creates its ResultBody and an empty SystemTypes list when it is
 * constructed. The deeper lists (ServerItems, Cameras and the function lists) stay null until JSON
 * supplies them, so readers must check them. Every scalar value, ports and is_enabled included, is
 * kept as a string and is not parsed here.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Response.Models
{
    public class CameraInfoResponse : DefaultResponse<CameraGetResponse>
    {
        public CameraInfoResponse() : base()
        {
            ResultBody = new CameraGetResponse();
        }
    }
    public class CameraGetResponse
    {
        [JsonProperty(PropertyName = "system_type_list")]
        public List<CameraSystemType> SystemTypes { get; set; }
        public CameraGetResponse()
        {
            SystemTypes = new List<CameraSystemType>();
        }
    }
    public class CameraSystemType
    {
        [JsonProperty(PropertyName = "system_type")]
        public string SystemType { get; set; }
        /// <summary>
        /// Servers grouped under one system_type; each server entry carries its own list of
        /// cameras.
        /// </summary>
        [JsonProperty(PropertyName = "srv_id_list")]
        public List<SrvIdItem> ServerItems { get; set; }
    }
    public class SrvIdItem
    {
        [JsonProperty(PropertyName = "srv_id")]
        public string ServerId { get; set; }
        [JsonProperty(PropertyName = "hostname")]
        public string Hostname { get; set; }
        [JsonProperty(PropertyName = "cameras")]
        public List<CamerasInfoItem> Cameras { get; set; }
    }

    public class CamerasInfoItem
    {
        [JsonProperty(PropertyName = "camera_id")]
        public string CameraId { get; set; }
        [JsonProperty(PropertyName = "camera_ip")]
        public string CameraIP { get; set; }
        [JsonProperty(PropertyName = "camera_model")]
        public string CameraModel { get; set; }
        [JsonProperty(PropertyName = "camera_name")]
        public string CameraName { get; set; }
        /// <summary>
        /// Ports stay strings as received, so convert and validate them wherever a number is
        /// needed.
        /// </summary>
        [JsonProperty(PropertyName = "http_port")]
        public string HttpPort { get; set; }
        [JsonProperty(PropertyName = "https_port")]
        public string HttpsPort { get; set; }
        [JsonProperty(PropertyName = "communication_mode")]
        public string CommunicationMode { get; set; }
        [JsonProperty(PropertyName = "meta_protocol")]
        public string MetaProtocol { get; set; }
        [JsonProperty(PropertyName = "user_name")]
        public string Username { get; set; }
        /// <summary>
        /// Nothing here initializes these lists, so a key missing from the JSON leaves its list
        /// null rather than empty.
        /// </summary>
        [JsonProperty(PropertyName = "ai_capability")]
        public List<string> AICapability { get; set; }
        [JsonProperty(PropertyName = "location_info_function")]
        public List<string> AILocationInfo { get; set; }
        [JsonProperty(PropertyName = "image_matching_function")]
        public List<string> ImageMatching { get; set; }
        [JsonProperty(PropertyName = "vlm_det_target")]
        public string FreeTextMatching { get; set; }
        [JsonProperty(PropertyName = "is_enabled")]
        public string IsEnabled { get; set; }
    }
    /// <summary>
    /// Not nested in CameraInfoResponse; it maps the connection and diagnosis fields of a camera
    /// status object by itself.
    /// </summary>
    public class CameraStatus
    {
        [JsonProperty(PropertyName = "connection")]
        public string Connection { get; set; }
        /// <summary>
        /// The JSON key has to match the wire name exactly as written, so keep this spelling if the
        /// property is renamed.
        /// </summary>
        [JsonProperty(PropertyName = "last_recieved_time")]
        public string LastRecievedTime { get; set; }
        [JsonProperty(PropertyName = "last_diag_time")]
        public string LastDiagTime { get; set; }
        [JsonProperty(PropertyName = "last_diag_result")]
        public string LastDiagResult { get; set; }
    }
}
