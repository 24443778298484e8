namespace Garvanex.Data.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    public class Resources
    {
        private static ResourceManager _resourceManager;

        internal Resources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                    _resourceManager = new ResourceManager("Garvanex.Data.Properties.Resources", typeof(Resources).Assembly);
                return _resourceManager;
            }
        }

        public static CultureInfo Culture { get; set; }

        public static string Add => ResourceManager.GetString("Add", Culture);

        public static string CsObjectInfo_NewItemCommandTitle_Format => ResourceManager.GetString("CsObjectInfo_NewItemCommandTitle_Format", Culture);

        public static string AuditRecordFieldFormat_BackupFilePath => ResourceManager.GetString("AuditRecordFieldFormat_BackupFilePath", Culture);

        public static string AuditRecordFieldFormat_ChannelId => ResourceManager.GetString("AuditRecordFieldFormat_ChannelId", Culture);

        public static string AuditRecordFieldFormat_ChannelTitle => ResourceManager.GetString("AuditRecordFieldFormat_ChannelTitle", Culture);

        public static string AuditRecordFieldFormat_ConfigurationDataVersion => ResourceManager.GetString("AuditRecordFieldFormat_ConfigurationDataVersion", Culture);

        public static string AuditRecordFieldFormat_ConnectionId => ResourceManager.GetString("AuditRecordFieldFormat_ConnectionId", Culture);

        public static string AuditRecordFieldFormat_ConnectionType => ResourceManager.GetString("AuditRecordFieldFormat_ConnectionType", Culture);

        public static string AuditRecordFieldFormat_DataVersion => ResourceManager.GetString("AuditRecordFieldFormat_DataVersion", Culture);

        public static string AuditRecordFieldFormat_ErrorCode => ResourceManager.GetString("AuditRecordFieldFormat_ErrorCode", Culture);

        public static string AuditRecordFieldFormat_FailoverServerStatus => ResourceManager.GetString("AuditRecordFieldFormat_FailoverServerStatus", Culture);

        public static string AuditRecordFieldFormat_GroupId => ResourceManager.GetString("AuditRecordFieldFormat_GroupId", Culture);

        public static string AuditRecordFieldFormat_GroupName => ResourceManager.GetString("AuditRecordFieldFormat_GroupName", Culture);

        public static string AuditRecordFieldFormat_MaximumAllowedUsers => ResourceManager.GetString("AuditRecordFieldFormat_MaximumAllowedUsers", Culture);

        public static string AuditRecordFieldFormat_Message => ResourceManager.GetString("AuditRecordFieldFormat_Message", Culture);

        public static string AuditRecordFieldFormat_NumberOfSkippedUsers => ResourceManager.GetString("AuditRecordFieldFormat_NumberOfSkippedUsers", Culture);

        public static string AuditRecordFieldFormat_ProblemFileErrorCode => ResourceManager.GetString("AuditRecordFieldFormat_ProblemFileErrorCode", Culture);

        public static string AuditRecordFieldFormat_ProblemFilePath => ResourceManager.GetString("AuditRecordFieldFormat_ProblemFilePath", Culture);

        public static string AuditRecordFieldFormat_RecordingServerId => ResourceManager.GetString("AuditRecordFieldFormat_RecordingServerId", Culture);

        public static string AuditRecordFieldFormat_RemoteAddress => ResourceManager.GetString("AuditRecordFieldFormat_RemoteAddress", Culture);

        public static string AuditRecordFieldFormat_RemoteServerId => ResourceManager.GetString("AuditRecordFieldFormat_RemoteServerId", Culture);

        public static string AuditRecordFieldFormat_ServerId => ResourceManager.GetString("AuditRecordFieldFormat_ServerId", Culture);

        public static string AuditRecordFieldFormat_SessionId => ResourceManager.GetString("AuditRecordFieldFormat_SessionId", Culture);

        public static string AuditRecordFieldFormat_StartTime => ResourceManager.GetString("AuditRecordFieldFormat_StartTime", Culture);

        public static string AuditRecordFieldFormat_UserId => ResourceManager.GetString("AuditRecordFieldFormat_UserId", Culture);

        public static string AuditRecordFieldFormat_UserLoginName => ResourceManager.GetString("AuditRecordFieldFormat_UserLoginName", Culture);

        public static string AuditRecordFieldFormat_Version => ResourceManager.GetString("AuditRecordFieldFormat_Version", Culture);

        public static string Count => ResourceManager.GetString("Count", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_Date1 => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_Date1", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_Date2 => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_Date2", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_Number1 => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_Number1", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_Number2 => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_Number2", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_ObjectId => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_ObjectId", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_ObjectName => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_ObjectName", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_TargetId => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_TargetId", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_TargetName => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_TargetName", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_Text1 => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_Text1", Culture);

        public static string DefaultAuditRecordFormatter_FormatProperties_Text2 => ResourceManager.GetString("DefaultAuditRecordFormatter_FormatProperties_Text2", Culture);

        public static string DefaultResourceSortOrder => ResourceManager.GetString("DefaultResourceSortOrder", Culture);

        public static string Plurals_ControlPanel_items => ResourceManager.GetString("Plurals_ControlPanel_items", Culture);

        public static string Plurals_Folders => ResourceManager.GetString("Plurals_Folders", Culture);
        public static string Plurals_UserCalendars => ResourceManager.GetString("Plurals_UserCalendars", Culture);

        public static string Remove => ResourceManager.GetString("Remove", Culture);

        public static string Select => ResourceManager.GetString("Select", Culture);

        public static string Select_1_ControlPanel_item => ResourceManager.GetString("Select_1_ControlPanel_item", Culture);

        public static string ToDictionary => ResourceManager.GetString("ToDictionary", Culture);

        public static string TryGetValue => ResourceManager.GetString("TryGetValue", Culture);

        public static string UiResources1 => ResourceManager.GetString("UiResources1", Culture);

        public static string UnknownResource_Title => ResourceManager.GetString("UnknownResource_Title", Culture);

        public static string Values => ResourceManager.GetString("Values", Culture);
    }
}
