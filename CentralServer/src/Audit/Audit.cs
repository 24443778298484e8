/*
 * Defines the kinds of audit events, client connections and failover states, and the record that
 * carries one audit entry. Each entry holds the event kind, time and server, an object and a
 * target each given by id and name, and two free text, number and date fields. Every enum value is
 * given explicitly, and a serialized record keeps an enum as its number, so renumbering a member
 * changes what records already written mean.
 */
using System;

namespace CentralServer.Audit
{
    public enum EventType
    {
        /// <summary>
        /// Zero is the default of any EventType field, so a new AuditRecord reads as Unknown until
        /// its event is set.
        /// </summary>
        Unknown = 0,
        UserLogin = 1,
        UserLogout = 2,
        UserUnsuccessfulLogin = 3,
        UserAdministerDevice = 4,
        UserNavigateDevice = 5,
        UserReceiveDataFromDevice = 6,
        UserDefined = 7,
        UpdatedConfigurationSaved = 8,
        SyncronizationCompleted = 9,
        ServerFailoverStatusChanged = 10,
        ServerConfigurationLoaded = 11,
        RemoteUpdateRequested = 12,
        RemoteUpdateInitiated = 13,
        ExternalUsersUpdated = 14,
        ExternalUsersRemoved = 15,
        ExternalUsersExceeded = 16,
        ExternalUsersAdded = 17,
        ConfigResetSucceeded = 18,
        ConfigResetRequested = 19,
        ConfigResetFailed = 20,
        CentralServerDisconnected = 21,
        CentralServerConnected = 22,
        AutoBackupSucceeded = 23,
        AutoBackupFailed = 24,
    }

    public enum UserConnectionTypes
    {
        Unknown = 0,
        Client = 1,
        Administration = 2,
        Web = 3,
        Mobile = 4,
    }

    public enum FailoverServerStatus
    {
        Unknown = 0,
        Active = 1,
        Standby = 2,
        Failed = 3,
    }

    /// <summary>
    /// One entry of the server's audit journal.
    /// </summary>
    [Serializable]
    public class AuditRecord
    {
        public long Id { get; set; }
        public EventType EventType { get; set; }
        public DateTime Time { get; set; }
        public int ServerId { get; set; }
        public int ObjectId { get; set; }
        public string ObjectName { get; set; }
        public int TargetId { get; set; }
        public string TargetName { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public long Number1 { get; set; }
        public long Number2 { get; set; }
        /// <summary>
        /// Null means the entry carries no date in this field.
        /// </summary>
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
    }
}
