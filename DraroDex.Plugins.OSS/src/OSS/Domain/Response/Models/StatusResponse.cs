/*
 * Holds the models for the server listing, server status, search sessions and system information.
 * ServerInfoResponse mirrors the camera listing, with system types that contain servers, and it
 * creates its ResultBody and SystemTypes when constructed. SystemInfoResponse declares no
 * constructor, so unlike the other wrappers here its ResultBody is null until deserialization
 * fills it. Every value, including ports, versions and usage figures, is a string or a list of
 * strings and is left unparsed.
 */
using DraroDex.Plugins.OSS.Domain.Response.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Response.Models
{
    public class ServerInfoResponse : DefaultResponse<ServerResponse>
    {
        public ServerInfoResponse() : base()
        {
            ResultBody = new ServerResponse();
        }
    }
    /// <summary>
    /// Only SystemTypes is created up front. The ServerItems list of each ServerInfoResult stays
    /// null unless the JSON contains srv_id_list.
    /// </summary>
    public class ServerResponse
    {
        [JsonProperty(PropertyName = "system_type_list")]
        public List<ServerInfoResult> SystemTypes { get; set; }
        public ServerResponse()
        {
            SystemTypes = new List<ServerInfoResult>();
        }
    }
    public class ServerInfoResult
    {
        [JsonProperty(PropertyName = "system_type")]
        public string SystemType { get; set; }
        [JsonProperty(PropertyName = "srv_id_list")]
        public List<ServerItemResult> ServerItems { get; set; }
    }
    /// <summary>
    /// One server entry; its ports, API versions and notification settings are copied from the JSON
    /// as strings, without any conversion.
    /// </summary>
    public class ServerItemResult
    {
        [JsonProperty(PropertyName = "srv_id")]
        public string ServerId { get; set; }
        [JsonProperty(PropertyName = "hostname")]
        public string Hostname { get; set; }
        [JsonProperty(PropertyName = "ip_address")]
        public string IPAddress { get; set; }
        [JsonProperty(PropertyName = "communication_mode")]
        public string CommunicationMode { get; set; }
        [JsonProperty(PropertyName = "http_port_client")]
        public string HttpPortClient { get; set; }
        [JsonProperty(PropertyName = "https_port_client")]
        public string HttpsPortClient { get; set; }
        [JsonProperty(PropertyName = "user_name")]
        public string Username { get; set; }
        [JsonProperty(PropertyName = "notification_port")]
        public string NotificationPort { get; set; }
        /// <summary>
        /// The only list among these server fields, so one server can report several notification
        /// types.
        /// </summary>
        [JsonProperty(PropertyName = "notification_type")]
        public List<string> NotificationType { get; set; }
        [JsonProperty(PropertyName = "vms_type")]
        public string VMSType { get; set; }
        [JsonProperty(PropertyName = "https_port_tool")]
        public string HttpsPortTool { get; set; }
        [JsonProperty(PropertyName = "reg_api_version")]
        public string RegAPIVersion { get; set; }
        [JsonProperty(PropertyName = "get_api_version")]
        public string GetAPIVersion { get; set; }
        [JsonProperty(PropertyName = "soft_version")]
        public string SoftVersion { get; set; }
    }
    public class ServerStatus
    {
        /// <summary>
        /// Lower-case property name; the JsonProperty attribute still maps it to the connection
        /// key, so renaming the property does not change the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "connection")]
        public string connection { get; set; }
        [JsonProperty(PropertyName = "disk_free")]
        public string DiskFree { get; set; }
        [JsonProperty(PropertyName = "disk_total")]
        public string DiskTotal { get; set; }
        /// <summary>
        /// Usage figures arrive as lists of strings, and nothing here fixes how many entries a list
        /// holds.
        /// </summary>
        [JsonProperty(PropertyName = "cpu_usage_total")]
        public List<string> CPUUsageTotal { get; set; }
        [JsonProperty(PropertyName = "cpu_usage_ai")]
        public List<string> CPUUsageAI { get; set; }
        [JsonProperty(PropertyName = "memory_usage_total")]
        public List<string> MemoryUsageTotal { get; set; }
        [JsonProperty(PropertyName = "memory_usage_ai")]
        public List<string> MemoryUsageAI { get; set; }
        [JsonProperty(PropertyName = "disk_access")]
        public List<string> DiskAccess { get; set; }
        [JsonProperty(PropertyName = "network_usage")]
        public List<string> NetworkUsage { get; set; }
        /// <summary>
        /// Resolves to the OperatingSystem class below, not System.OperatingSystem, because a type
        /// declared in the enclosing namespace takes precedence over one brought in by using
        /// System.
        /// </summary>
        [JsonProperty(PropertyName = "os_info")]
        public List<OperatingSystem> OperatingSystem { get; set; }
    }
    public class OperatingSystem
    {
        [JsonProperty(PropertyName = "rev")]
        public string Rev { get; set; }
        [JsonProperty(PropertyName = "windows_update")]
        public string WindowsUpdate { get; set; }
        [JsonProperty(PropertyName = "tamper_protection")]
        public string TamperProtection { get; set; }
        [JsonProperty(PropertyName = "fast_boot")]
        public string FastBoot { get; set; }
        [JsonProperty(PropertyName = "defrag")]
        public string Defrag { get; set; }
        [JsonProperty(PropertyName = "virtual_memory")]
        public string VirtualMemory { get; set; }
    }
    /// <summary>
    /// Wraps only the search_session_id; ThumbnailSearchResponse uses it as its result body.
    /// </summary>
    public class SearchSession
    {
        [JsonProperty(PropertyName = "search_session_id")]
        public string SessionId { get; set; }
    }
    /// <summary>
    /// No constructor, so a new instance has a null ResultBody; check it before reading the version
    /// fields.
    /// </summary>
    public class SystemInfoResponse : DefaultResponse<AISystemVersion>
    {
    }

    public class AISystemVersion
    {
        [JsonProperty(PropertyName = "multi_ai_soft_version")]
        public string MultiAISoftVersion { get; set; }
        /// <summary>
        /// webapi_version is a list of strings, while the other two versions are single strings.
        /// </summary>
        [JsonProperty(PropertyName = "webapi_version")]
        public List<string> WebAPIVersion { get; set; }
        [JsonProperty(PropertyName = "webtool_version")]
        public string WebToolVersion { get; set; }

        [JsonProperty(PropertyName = "bestshot_type_list")]
        public List<BestShotType> BestshotTypes { get; set; }

        [JsonProperty(PropertyName = "alarm_type_list")]
        public List<AlarmType> AlarmTypes { get; set; }

        /// <summary>
        /// Although its key ends in _list, aivmd_object_list maps to a single object that holds the
        /// object_type and others_label lists.
        /// </summary>
        [JsonProperty(PropertyName = "aivmd_object_list")]
        public AIVMDObject AIVMDObject { get; set; }
        /// <summary>
        /// os_info here maps to OSInfo with timezone and dst, which is a different shape from the
        /// os_info list in ServerStatus.
        /// </summary>
        [JsonProperty(PropertyName = "os_info")]
        public OSInfo OSInfo { get; set; }

    }
    public class BestShotType
    {
        [JsonProperty(PropertyName = "section")]
        public string Section { get; set; }
        [JsonProperty(PropertyName = "server_type")]
        public string ServerType { get; set; }
        [JsonProperty(PropertyName = "search_item")]
        public List<string> SearchItem { get; set; }
    }
    public class AlarmType
    {
        [JsonProperty(PropertyName = "section")]
        public string Section { get; set; }
        [JsonProperty(PropertyName = "alarm_type")]
        public List<string> AlarmTypes { get; set; }
    }
    public class OSInfo
    {
        [JsonProperty(PropertyName = "timezone")]
        public string TimeZone { get; set; }
        [JsonProperty(PropertyName = "dst")]
        public string DayLightSavingTime { get; set; }
    }
    public class AIVMDObject
    {
        [JsonProperty(PropertyName = "object_type")]
        public List<string> ObjectTypes { get; set; }
        /// <summary>
        /// Labels are grouped per camera: each OtherLabel ties one camera_id to its list of label
        /// names.
        /// </summary>
        [JsonProperty(PropertyName = "others_label")]
        public List<OtherLabel> OtherLabels { get; set; }
    }
    public class OtherLabel
    {
        [JsonProperty(PropertyName = "camera_id")]
        public string CameraID { get; set; }
        [JsonProperty(PropertyName = "label_name")]
        public List<string> LabelNames { get; set; }
    }
}
