namespace DraroDex.Plugins.OSS.Domain.Request.Common
{
    /// <summary>
    /// 
    /// </summary>
    public sealed class ParameterInfo
    {
        /// <summary>
        /// 
        /// </summary>
        public const string SystemInfo = "system/info" ;

        /// <summary>
        /// 
        /// </summary>
        public const string ServerInfo = "servers/info";

        /// <summary>
        /// Recording Thumbnail Search API
        /// </summary>           
        public const string RecordingThumbnailSearch = "thumbnail/search";
        /// <summary>
        /// user can replace with requested search-session id.What specifies which session on searching by Recording Thumbnail Search API.
        /// result of Recording Thumbnail Search API.
        /// result-from whose value is the first Item on the desired response list. The value of the first item should be 1.
        /// 
        /// </summary>
        public const string RecordingThumbnailSearchResult = "thumbnail/search/{0}?result-from={1}&result-count={2}";
        
        /// <summary>
        /// Thumbnail Image-info API
        /// </summary>
        public const string ThumbnailImageInfo = "thumbnail?thumbnail-key={0}";

        /// <summary>
        /// AI Alarm Thumbnail Search API
        /// </summary>
        public const string AlarmThumbnailSearch = "ai-alarm/search";

        /// <summary>
        /// AI alarm endpoint for check active user account 
        /// </summary>
        public const string AlarmThumbnailCheck = "v1.1/alarm/check";
        /// <summary>
        /// Group Name : user can replace with requested search-session id. Group Name : What specifies which session on searching by AI Alarm Thumbnail Search API.
        /// result of AI Alarm Thumbnail Search API.
        /// result-from whose value is the first Item on the desired response list. The value of the first item should be 1.
        /// </summary>  
        public const string AlarmThumbnailSearchResult = "ai-alarm/search/{0}?result-from={1}&result-count={2}";

        /// <summary>
        /// 
        /// </summary>
        public const string SetMatchingAPI = "matchinglist";

        /// <summary>
        /// 
        /// </summary>
        public const string DeleteMatchingAPI = "matchinglist/{0}/{1}/{2}";

        /// <summary>
        /// 
        /// </summary>
        public const string UpdateMatchingAPI = "matchinglist/{0}";

        /// <summary>
        /// 
        /// </summary>
        public const string GetMatchingAPI = "matchinglist/list";

        /// <summary>
        /// 
        /// </summary>
        public const string CancelSearchAPI = "search/{0}/cancel";

        /// <summary>
        /// 
        /// </summary>
        public const string CameraInfoAPI = "cameras/info";

        /// <summary>
        /// 
        /// </summary>
        public const string SystemLogAPI = "system/log";

        /// <summary>
        /// 
        /// </summary>
        public const string GetDetectionFramInfoAPI = "detection_frame_info/get";

        /// <summary>
        /// 
        /// </summary>
        public const string PeopleSearchInfoAPI = "people/info/search";

        /// <summary>
        /// 
        /// </summary>
        public const string PeopleSearchResultAPI = "people/info/search/{0}";

        /// <summary>
        /// 
        /// </summary>
        public const string PersionInfoGet = "person_info/get";

        /// <summary>
        /// 
        /// </summary>
        public const string DeviceInfoList = "device_info/list";

        /// <summary>
        /// 
        /// </summary>
        public const string AlarmInfoMobileShared = "ai_alarm_info/mobile_share";

        /// <summary>
        /// 
        /// </summary>
        public const string AlarmInfoResultMobileShared = "ai_search_result/mobile_share";

        /// <summary>
        /// 
        /// </summary>
        public const string PushAlarmUser = "alarms/push_alarm_user";
        
        /// <summary>
        /// 
        /// </summary>
        public const string UsersMobileList = "users/list";

        /// <summary>
        /// 
        /// </summary>
        public const string  AttributeSearchAPI = "v1.1/attribute";

        /// <summary>
        /// 
        /// </summary>
        public const string  LPRGroupGetSetAPI = "v1.1/matchinglist/lpr/groupname";

        /// <summary>
        /// 
        /// </summary>
        public const string  LPRGroupUpdateDelAPI = "v1.1/matchinglist/lpr/groupname/{0}";

        /// <summary>
        /// 
        /// </summary>
        public const string AIAppInfo = "v1.1/ai-app/info";

        /// <summary>
        /// 
        /// </summary>
        public const string LicensePlateGetAPI = "v1.1/licenseplate/list";

        /// <summary>
        /// 
        /// </summary>
        public const string LicensePlateDeleteAPI = "v1.1/licenseplate/{0}";

        /// <summary>
        /// 
        /// </summary>
        public const string LicensePlateUpdateAPI = "v1.1/licenseplate/{0}";

        /// <summary>
        /// 
        /// </summary>
        public const string LicensePlateSetAPI = "v1.1/licenseplate";

        /// <summary>
        /// 
        /// </summary>
        public const string LPRGroupGetSetAPIByAppType = "v1.1/matchinglist/lpr/groupname?app-type={0}";

        /// <summary>
        /// 
        /// </summary>
        public const string OCRGroupGetSetAPIByAppType = "v1.1/matchinglist/lpr/groupname?app-type={0}";

        /// <summary>
        /// 
        /// </summary>
        private ParameterInfo()
        {

        }
    }
}
