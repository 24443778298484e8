// Keys of Resources.resx that the event, action and rule pages read.
namespace Garvanex.Shell.Properties
{
    public partial class Resources
    {
        /// <summary>
        /// Each property here is an expression body, so every read calls ResourceManager.GetString
        /// again with its literal key and whatever Culture holds at that moment. Nothing is cached,
        /// so a change of Culture affects the next read. GetString returns null when the resource
        /// set has no entry of that name, so a mistyped key shows up as a null caption at run time,
        /// not as a build error.
        /// </summary>
        public static string ActionDetailView_ActionType_Caption => ResourceManager.GetString("ActionDetailView_ActionType_Caption", Culture);
        public static string ActionDetailView_Title_Caption => ResourceManager.GetString("ActionDetailView_Title_Caption", Culture);
        public static string ActionDetailView_Target_Caption => ResourceManager.GetString("ActionDetailView_Target_Caption", Culture);
        /// <summary>
        /// Each key is a string literal that repeats the property name rather than using nameof.
        /// Renaming the property keeps the old key working, while renaming the resx entry needs the
        /// literal edited by hand.
        /// </summary>
        public static string EventDetailView_EventType_Caption => ResourceManager.GetString("EventDetailView_EventType_Caption", Culture);
        public static string EventDetailView_Title_Caption => ResourceManager.GetString("EventDetailView_Title_Caption", Culture);
        public static string EventDetailView_Source_Caption => ResourceManager.GetString("EventDetailView_Source_Caption", Culture);
        public static string AccessControlActionDetailView_Action_Caption => ResourceManager.GetString("AccessControlActionDetailView_Action_Caption", Culture);
        /// <summary>
        /// Keys end in Caption, Text or Column as they stand; the lookup matches the whole key and
        /// gives the suffix no meaning of its own.
        /// </summary>
        public static string ActivatePtzPresetActionDetailView_Reload_Text => ResourceManager.GetString("ActivatePtzPresetActionDetailView_Reload_Text", Culture);
        public static string ActivatePtzPresetActionDetailView_Preset_Caption => ResourceManager.GetString("ActivatePtzPresetActionDetailView_Preset_Caption", Culture);
        public static string ActivatePtzPresetActionDetailView_Priority_Caption => ResourceManager.GetString("ActivatePtzPresetActionDetailView_Priority_Caption", Culture);
        public static string BolidOrionActionDetailView_Code_Caption => ResourceManager.GetString("BolidOrionActionDetailView_Code_Caption", Culture);
        public static string ControlDigitalOutputActionDetailView_Output_Caption => ResourceManager.GetString("ControlDigitalOutputActionDetailView_Output_Caption", Culture);
        public static string ControlDigitalOutputActionDetailView_Mode_Caption => ResourceManager.GetString("ControlDigitalOutputActionDetailView_Mode_Caption", Culture);
        public static string OpcClientActionDetailView_Variable_Caption => ResourceManager.GetString("OpcClientActionDetailView_Variable_Caption", Culture);
        public static string OpcClientActionDetailView_ValueType_Caption => ResourceManager.GetString("OpcClientActionDetailView_ValueType_Caption", Culture);
        /// <summary>
        /// An event key sits among action keys; the order of these properties has no effect, since
        /// each one looks up its own name.
        /// </summary>
        public static string OpcClientEventDetailView_Operator_Caption => ResourceManager.GetString("OpcClientEventDetailView_Operator_Caption", Culture);
        public static string WriteToAuditLogActionDetailView_LogMessage_Caption => ResourceManager.GetString("WriteToAuditLogActionDetailView_LogMessage_Caption", Culture);
        public static string WriteToAuditLogActionDetailView_IsCritical_Caption => ResourceManager.GetString("WriteToAuditLogActionDetailView_IsCritical_Caption", Culture);
        public static string ScheduledEventDetailView_Type_Caption => ResourceManager.GetString("ScheduledEventDetailView_Type_Caption", Culture);
        public static string ScheduledEventDetailView_Interval_Caption => ResourceManager.GetString("ScheduledEventDetailView_Interval_Caption", Culture);
        public static string ScheduledEventDetailView_UserCalendar_Caption => ResourceManager.GetString("ScheduledEventDetailView_UserCalendar_Caption", Culture);
        /// <summary>
        /// DayColumn and TimeColumn are separate entries. Each read costs one lookup, so code
        /// filling many cells can read the property once and keep the string.
        /// </summary>
        public static string ScheduledEventDetailView_DayColumn => ResourceManager.GetString("ScheduledEventDetailView_DayColumn", Culture);
        public static string ScheduledEventDetailView_TimeColumn => ResourceManager.GetString("ScheduledEventDetailView_TimeColumn", Culture);
        public static string ScheduledEventDetailView_Remove_Text => ResourceManager.GetString("ScheduledEventDetailView_Remove_Text", Culture);
        public static string EventsActionsTableViewModel_Actions_RuleConfigurator_Text => ResourceManager.GetString("EventsActionsTableViewModel_Actions_RuleConfigurator_Text", Culture);
        public static string EventActionRulesTableView_EventColumn => ResourceManager.GetString("EventActionRulesTableView_EventColumn", Culture);
        public static string EventActionRulesTableView_ActionColumn => ResourceManager.GetString("EventActionRulesTableView_ActionColumn", Culture);
        /// <summary>
        /// Resources is a partial class, so each property name here must be unique across all of
        /// its declarations; a duplicate name fails to compile.
        /// </summary>
        public static string ScheduledPermissionsTableView_RecipientColumn => ResourceManager.GetString("ScheduledPermissionsTableView_RecipientColumn", Culture);
        public static string ScheduledPermissionsTableView_FromColumn => ResourceManager.GetString("ScheduledPermissionsTableView_FromColumn", Culture);
        public static string ScheduledPermissionsTableView_ToColumn => ResourceManager.GetString("ScheduledPermissionsTableView_ToColumn", Culture);
        public static string MailServersTableView_SenderColumn => ResourceManager.GetString("MailServersTableView_SenderColumn", Culture);
        /// <summary>
        /// If no usable resource set exists for the culture or its fallbacks, GetString throws
        /// MissingManifestResourceException instead of returning null.
        /// </summary>
        public static string TestMailServerViewModel_Caption => ResourceManager.GetString("TestMailServerViewModel_Caption", Culture);
        public static string TestMailServerView_Server_Caption => ResourceManager.GetString("TestMailServerView_Server_Caption", Culture);
        public static string TestMailServerView_To_Caption => ResourceManager.GetString("TestMailServerView_To_Caption", Culture);
        public static string TestMailServerView_Subject_Caption => ResourceManager.GetString("TestMailServerView_Subject_Caption", Culture);
        public static string TestMailServerView_Body_Caption => ResourceManager.GetString("TestMailServerView_Body_Caption", Culture);
        public static string ScheduledPermissionDetailView_AutoDelete_Caption => ResourceManager.GetString("ScheduledPermissionDetailView_AutoDelete_Caption", Culture);
        /// <summary>
        /// ResourceManager matches names case-sensitively unless IgnoreCase is set, so the literal
        /// must agree with the resx entry letter for letter.
        /// </summary>
        public static string EventsActionRulesConfiguratorViewModel_Caption => ResourceManager.GetString("EventsActionRulesConfiguratorViewModel_Caption", Culture);
    }
}
