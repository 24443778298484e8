/*
 * Mirrors the EventType values one for one, taking each member's value from the EventType member
 * of the same name, and attaches field-format attributes to each member. Those attributes state
 * which audit record fields an event of that type fills, the resource key of each field's caption,
 * and how to format its value. They are the kind AttributedAuditRecordFormatter takes in its
 * constructor, so a member's attributes yield a per-event list of captions and values, and fields
 * a member does not list are left out. Because the values match EventType, an event type can be
 * cast to this enum to find its member. Each member lists a field type at most once, which the
 * formatter's ToDictionary needs.
 */
using System.ComponentModel;

using CentralServer;
using CentralServer.Audit;

using Garvanex.Data.Properties;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Data.AuditRecords
{
    /// <summary>
    /// The member names are marked as not for translation; the text shown to users comes from the
    /// caption resource keys instead.
    /// </summary>
    [Localizable(false)]
    public enum EventTypeFormat
    {
        /// <summary>
        /// The user id is formatted as a resource id, and Number1 is shown as a UserConnectionTypes
        /// name, which needs ValueType so the helper knows which enum to use.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_UserId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ConnectionType", typeof(Resources), FormatType = FormatType.Enum, ValueType = typeof(UserConnectionTypes))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number2, "AuditRecordFieldFormat_ConnectionId", typeof(Resources))]
        [UsedImplicitly]
        UserLogin = EventType.UserLogin,

        /// <summary>
        /// The same fields as UserLogin, plus Date1 shown as a date under the start time caption.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_UserId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ConnectionType", typeof(Resources), FormatType = FormatType.Enum, ValueType = typeof(UserConnectionTypes))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number2, "AuditRecordFieldFormat_ConnectionId", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Date1, "AuditRecordFieldFormat_StartTime", typeof(Resources), FormatType = FormatType.Date)]
        [UsedImplicitly]
        UserLogout = EventType.UserLogout,

        /// <summary>
        /// The user fields plus the channel id and title in the Target fields; connection type and
        /// id are not shown for this event.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_UserId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.TargetId, "AuditRecordFieldFormat_ChannelId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.TargetName, "AuditRecordFieldFormat_ChannelTitle", typeof(Resources))]
        [UsedImplicitly]
        UserAdministerDevice = EventType.UserAdministerDevice,

        /// <summary>
        /// The same field set as UserAdministerDevice.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_UserId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.TargetId, "AuditRecordFieldFormat_ChannelId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.TargetName, "AuditRecordFieldFormat_ChannelTitle", typeof(Resources))]
        [UsedImplicitly]
        UserNavigateDevice = EventType.UserNavigateDevice,

        /// <summary>
        /// The same field set as UserAdministerDevice and UserNavigateDevice.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_UserId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.TargetId, "AuditRecordFieldFormat_ChannelId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.TargetName, "AuditRecordFieldFormat_ChannelTitle", typeof(Resources))]
        [UsedImplicitly]
        UserReceiveDataFromDevice = EventType.UserReceiveDataFromDevice,

        /// <summary>
        /// Only the user id, login name and remote address are shown, with no connection or channel
        /// fields.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_UserId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [UsedImplicitly]
        UserUnsuccessfulLogin = EventType.UserUnsuccessfulLogin,

        /// <summary>
        /// The largest set, seven fields; the version sits in Text2 here, while
        /// RemoteUpdateInitiated puts the same caption on Text1, so one caption can map to
        /// different fields depending on the event.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_UserId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ConnectionType", typeof(Resources), FormatType = FormatType.Enum, ValueType = typeof(UserConnectionTypes))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number2, "AuditRecordFieldFormat_ConnectionId", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.TargetId, "AuditRecordFieldFormat_ChannelId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text2, "AuditRecordFieldFormat_Version", typeof(Resources))]
        [UsedImplicitly]
        RemoteUpdateRequested = EventType.RemoteUpdateRequested,

        /// <summary>
        /// Number1 is a plain session id here, while the login events use Number1 for the
        /// connection type, so a field's meaning depends on the event type.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_SessionId", typeof(Resources))]
        [UsedImplicitly]
        CentralServerConnected = EventType.CentralServerConnected,

        /// <summary>
        /// The same fields and meanings as CentralServerConnected.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_SessionId", typeof(Resources))]
        [UsedImplicitly]
        CentralServerDisconnected = EventType.CentralServerDisconnected,

        /// <summary>
        /// Number1 holds an error code and uses error formatting; Number2 is a data version shown
        /// as a plain value.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number2, "AuditRecordFieldFormat_DataVersion", typeof(Resources))]
        [UsedImplicitly]
        ServerConfigurationLoaded = EventType.ServerConfigurationLoaded,

        /// <summary>
        /// The attributes are declared with Number2 first; the formatter keys its output by field
        /// type, so declaration order does not change the keys.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Number2, "AuditRecordFieldFormat_FailoverServerStatus", typeof(Resources), FormatType = FormatType.Enum, ValueType = typeof(FailoverServerStatus))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ServerId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [UsedImplicitly]
        ServerFailoverStatusChanged = EventType.ServerFailoverStatusChanged,

        /// <summary>
        /// The bare attribute sets no field type from the constructor, no caption and no format, so
        /// its field type is the enum's default value.
        /// </summary>
        [AuditRecordFieldFormat]
        [UsedImplicitly]
        SyncronizationCompleted = EventType.SyncronizationCompleted,

        /// <summary>
        /// ObjectId holds the recording server id, formatted as a resource id, and Number1 holds a
        /// configuration data version shown as a plain number.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_RecordingServerId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ConfigurationDataVersion", typeof(Resources))]
        [UsedImplicitly]
        UpdatedConfigurationSaved = EventType.UpdatedConfigurationSaved,

        /// <summary>
        /// One field only: the version, carried in Text1.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_Version", typeof(Resources))]
        [UsedImplicitly]
        RemoteUpdateInitiated = EventType.RemoteUpdateInitiated,

        /// <summary>
        /// Only the message text in Text1 is shown for user-defined events.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_Message", typeof(Resources))]
        [UsedImplicitly]
        UserDefined = EventType.UserDefined,

        /// <summary>
        /// The group id and name use the Object fields, the login name moves to Text1, and Number1
        /// carries an error code.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_GroupId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_GroupName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [UsedImplicitly]
        ExternalUsersAdded = EventType.ExternalUsersAdded,

        /// <summary>
        /// Unlike the added and updated events, this one shows no group fields, only the login name
        /// and error code.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [UsedImplicitly]
        ExternalUsersRemoved = EventType.ExternalUsersRemoved,

        /// <summary>
        /// The same field set as ExternalUsersAdded.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_GroupId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectName, "AuditRecordFieldFormat_GroupName", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_UserLoginName", typeof(Resources))]
        [UsedImplicitly]
        ExternalUsersUpdated = EventType.ExternalUsersUpdated,

        /// <summary>
        /// Both numbers are counts shown as plain values, with no error or enum formatting.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_MaximumAllowedUsers", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number2, "AuditRecordFieldFormat_NumberOfSkippedUsers", typeof(Resources))]
        [UsedImplicitly]
        ExternalUsersExceeded = EventType.ExternalUsersExceeded,

        /// <summary>
        /// Even a successful backup record carries an error code field, formatted like the failure
        /// case.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_BackupFilePath", typeof(Resources))]
        [UsedImplicitly]
        AutoBackupSucceeded = EventType.AutoBackupSucceeded,

        /// <summary>
        /// Two error codes, both with error formatting, are paired with two file paths in the Text
        /// fields.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number2, "AuditRecordFieldFormat_ProblemFileErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_BackupFilePath", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Text2, "AuditRecordFieldFormat_ProblemFilePath", typeof(Resources))]
        [UsedImplicitly]
        AutoBackupFailed = EventType.AutoBackupFailed,

        /// <summary>
        /// The remote server id is formatted as a resource id, and Number1 carries the error code.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_RemoteServerId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [UsedImplicitly]
        ConfigResetSucceeded = EventType.ConfigResetSucceeded,

        /// <summary>
        /// The same field set as ConfigResetSucceeded.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.ObjectId, "AuditRecordFieldFormat_RemoteServerId", typeof(Resources), FormatType = FormatType.ResourceId)]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_ErrorCode", typeof(Resources), FormatType = FormatType.Error)]
        [UsedImplicitly]
        ConfigResetFailed = EventType.ConfigResetFailed,

        /// <summary>
        /// The same fields and meanings as CentralServerConnected: remote address in Text1 and
        /// session id in Number1.
        /// </summary>
        [AuditRecordFieldFormat(AuditRecordFieldType.Text1, "AuditRecordFieldFormat_RemoteAddress", typeof(Resources))]
        [AuditRecordFieldFormat(AuditRecordFieldType.Number1, "AuditRecordFieldFormat_SessionId", typeof(Resources))]
        [UsedImplicitly]
        ConfigResetRequested = EventType.ConfigResetRequested,
    }
}
