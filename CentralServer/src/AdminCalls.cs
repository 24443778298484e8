using System;
using System.Collections.Generic;

namespace CentralServer
{
    // Requests and answers of the administration calls beyond object reads and writes (see
    // AdminSession).

    /// <summary>
    /// A disk of a recording server on which a local storage directory can be placed.
    /// </summary>
    [Serializable]
    public class RecordingDiskInformation
    {
        /// <summary>
        /// Root path of the disk.
        /// </summary>
        public string Path { get; set; }

        public long FreeSpaceMB { get; set; }

        public long TotalSpaceMB { get; set; }

        public List<StorageDirectoryWritingMode> WritingModes { get; set; } = new List<StorageDirectoryWritingMode>();
    }

    /// <summary>
    /// How a recording server writes into a storage directory once it is full.
    /// </summary>
    public enum StorageDirectoryWritingMode
    {
        Overwrite = 0,
        StopWhenFull = 1,
    }

    /// <summary>
    /// Outcome of a directory check.
    /// </summary>
    public enum Result
    {
        Succeed = 0,
        Failed = 1,
        InvalidPath = 2,
        AccessDenied = 3,
    }

    /// <summary>
    /// What a recording server found in a directory: whether it already holds an encrypted archive
    /// that needs its password before it can be attached.
    /// </summary>
    [Serializable]
    public class DirectoryInfoResult
    {
        public Result Result { get; set; }

        public string Path { get; set; }

        public bool Exists { get; set; }

        public bool IsPasswordReqired { get; set; }

        /// <summary>
        /// Password hint of the archive, null when there is none.
        /// </summary>
        public string Hint { get; set; }
    }

    /// <summary>
    /// Result codes of a mail server test.
    /// </summary>
    public enum ErrorCodeEnum
    {
        NoError = 0,
        Failed = 1,
        ObjectNotFound = 2,
        ConnectionFailed = 3,
        InvalidAddress = 4,
    }

    [Serializable]
    public class TestMailServerRequest
    {
        public int MailServerId { get; set; }

        public string Email { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }
    }

    [Serializable]
    public class TestMailServerResponse
    {
        public ErrorCodeEnum Error { get; set; }

        public string ErrorText { get; set; }
    }

    /// <summary>
    /// Answer of a command sent to an external service; the text may be compressed.
    /// </summary>
    [Serializable]
    public class ServiceCommandResponse
    {
        public int ErrorCode { get; set; }

        public bool IsCompresed { get; set; }

        public string Text { get; set; }
    }

    /// <summary>
    /// An item a server offers for selection: its id and title.
    /// </summary>
    [Serializable]
    public class TitleIdPair
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public override string ToString()
        {
            return Title ?? Id;
        }
    }

    /// <summary>
    /// The configuration options a device driver offers for one channel.
    /// </summary>
    [Serializable]
    public class ChannelConfigurationDefinitions
    {
        public int ChannelId { get; set; }

        /// <summary>
        /// Options written by VMSManagedDevices.Serialization.ConfigSerializer.
        /// </summary>
        public string Configuration { get; set; }
    }

    /// <summary>
    /// The configuration options a device driver offers for a device and its channels.
    /// </summary>
    [Serializable]
    public class DeviceConfigurationDefinitions
    {
        [Flags]
        public enum DefinitionFlags
        {
            None = 0,
            /// <summary>Options for adding a device, before its channels exist.</summary>
            Add = 1,
            /// <summary>Include the options of each channel.</summary>
            Channels = 2,
        }

        public int DeviceId { get; set; }

        /// <summary>
        /// Options written by VMSManagedDevices.Serialization.ConfigSerializer.
        /// </summary>
        public string Configuration { get; set; }

        public List<ChannelConfigurationDefinitions> Channels { get; set; } = new List<ChannelConfigurationDefinitions>();
    }

    /// <summary>
    /// Installation packages a central server can hand out for upgrades.
    /// </summary>
    public enum InstallationPackages
    {
        Server = 0,
        Client = 1,
        RemoteConsole = 2,
    }

    [Serializable]
    public class InstallationPackageData
    {
        public string Version { get; set; }

        public string Architecture { get; set; }

        public long Size { get; set; }
    }

    public enum InstallationState
    {
        Idle = 0,
        Pending = 1,
        Running = 2,
        Succeeded = 3,
        Failed = 4,
    }

    /// <summary>
    /// Upgrade state of one server.
    /// </summary>
    [Serializable]
    public class ServerInstallationStatus
    {
        /// <summary>
        /// Id of the server object.
        /// </summary>
        public int ObjectId { get; set; }

        public string ProductVersion { get; set; }

        public string ProductArchitecture { get; set; }

        public string TargetVersion { get; set; }

        public InstallationState State { get; set; }

        public int Progress { get; set; }

        public string Message { get; set; }
    }

    [Serializable]
    public class InstallationStatus
    {
        public List<ServerInstallationStatus> ServerStatuses { get; set; } = new List<ServerInstallationStatus>();
    }

    /// <summary>
    /// A counter a channel's device or analytics provides.
    /// </summary>
    [Serializable]
    public class Counter
    {
        public int ChannelId { get; set; }

        public int DeviceCounterId { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// A video analytics rule configured on a channel.
    /// </summary>
    [Serializable]
    public class VcaRuleDef
    {
        [Flags]
        public enum RuleFlags
        {
            None = 0,
            /// <summary>The rule's kind is not known to the server.</summary>
            Unknown = 1,
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public RuleFlags Flags { get; set; }
    }
}

namespace BindingFoundation
{
    /// <summary>
    /// A group of the external user directory (LDAP) a user group can be bound to.
    /// </summary>
    [Serializable]
    public class ExternalUserGroup
    {
        public string FullName { get; set; }

        public override string ToString()
        {
            return FullName;
        }
    }
}
