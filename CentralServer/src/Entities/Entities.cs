using System;
using System.Collections.Generic;

namespace CentralServer
{
    [Serializable]
    [CsObjectType(CSObjectTypes.Server)]
    public partial class Server : Resource
    {
        public Server() : base(ResourceType.Server)
        {
        }

        public string Host { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Unique key of the server installation.
        /// </summary>
        public string Key { get; set; }

        public Guid VideoSharingGuid { get; set; }

        /// <summary>
        /// Id of the failover cluster the server belongs to; 0 when it belongs to none.
        /// </summary>
        public int FailoverClusterId { get; set; }

        // Storage settings of a recording server (the administration client's storage pages).

        /// <summary>
        /// How long the main storage may be unreachable before recording moves to the fallback
        /// storage, in milliseconds.
        /// </summary>
        public int FallbackStorageActivationTimeout { get; set; } = 120000;

        /// <summary>
        /// Whether old recordings are erased only inside the daily window below.
        /// </summary>
        public bool IsEraserTimeIntervalAvailable { get; set; }

        /// <summary>
        /// Start of the daily erase window, as the time-of-day part of an OLE date (0.75 = 18:00).
        /// </summary>
        public double EraserTimeIntervalFromTime { get; set; }

        /// <summary>
        /// End of the daily erase window, as the time-of-day part of an OLE date.
        /// </summary>
        public double EraserTimeIntervalToTime { get; set; }

        // External audit database of the server (the administration client's external audit page).

        /// <summary>
        /// Kind of the database the server copies its audit journal to; None when it copies nowhere.
        /// </summary>
        public VMSManagedDatabases.Serialization.DatabaseType ExternalAuditDatabaseType { get; set; }

        /// <summary>
        /// The connection fields as entered (JSON), kept so the page can show them again.
        /// </summary>
        public string ExternalAuditConnectionData { get; set; }

        /// <summary>
        /// The connection string the server connects with.
        /// </summary>
        public string ExternalAuditConnectionString { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ServerStorage)]
    public partial class ServerStorage : CsObject
    {
        public int ServerId { get; set; }

        public string Title { get; set; }

        public string Path { get; set; }

        public override int GetParentResourceId()
        {
            return ServerId;
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Device)]
    public partial class Device : Resource, IEnableable
    {
        bool IEnableable.IsEnabled
        {
            get => Enabled;
            set => Enabled = value;
        }

        public Device() : base(ResourceType.Device)
        {
        }

        public int ModelId { get; set; }

        public DeviceModelCapabilities ConfigFlags { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string LoginName { get; set; }

        public string Password { get; set; }

        public bool Enabled { get; set; } = true;

        public string HardwareId { get; set; }

        /// <summary>
        /// Driver settings, written by VMSManagedDevices.Serialization.ConfigSerializer.
        /// </summary>
        public string Configuration { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DeviceChannel)]
    public partial class DeviceChannel : Resource, IEnableable
    {
        bool IEnableable.IsEnabled
        {
            get => Enabled;
            set => Enabled = value;
        }

        public DeviceChannel() : base(ResourceType.Channel)
        {
        }

        public int ChannelNumber { get; set; }

        /// <summary>
        /// Zero-based channel of the device, as the driver counts them.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// What the driver needs to address the channel besides its index.
        /// </summary>
        public string IndexData { get; set; }

        public int ReplicationChannelId { get; set; }

        public int RecordingGroupId { get; set; }

        public int MainStorageId { get; set; }

        /// <summary>
        /// Driver settings, written by VMSManagedDevices.Serialization.ConfigSerializer.
        /// </summary>
        public string ConfigurationData { get; set; }

        public bool Enabled { get; set; } = true;

        public int ServerId { get; set; }

        public int SubstreamRecordingGroupId { get; set; }

        public int SubStreamStorageId { get; set; }

        public int EdgeStreamStorageId { get; set; }

        public int EdgeStreamRecordingGroupId { get; set; }

        public int DataSourceId { get; set; }

        public int AudioSourceId { get; set; }

        public Guid SourceGuid { get; set; }

        /// <summary>
        /// Which video analytics run on the channel; None when none does.
        /// </summary>
        public VideoAnalyticsFlags VideoAnalyticsEnabled { get; set; }

        /// <summary>
        /// The analytics engines chosen, a subset of the engine flags of <see cref="VideoAnalyticsFlags"/>.
        /// </summary>
        public VideoAnalyticsFlags SelectedVideoAnalyticsEngines { get; set; }

        /// <summary>
        /// Video analytics settings, as JSON.
        /// </summary>
        public string VideoAnalyticsConfig { get; set; }

        public ChannelFlag ChannelFlags { get; set; }

        /// <summary>
        /// Streams recorded to the substream storage.
        /// </summary>
        public RecordingStreamTypes SubStreamStorageStreamTypes { get; set; }

        /// <summary>
        /// Seconds without video before the channel counts as lost.
        /// </summary>
        public int VideoLostTime { get; set; }

        /// <summary>
        /// Model of the channel's device, kept by the server.
        /// </summary>
        public int DeviceModelId { get; set; }

        [Flags]
        public enum ChannelFlag
        {
            None = 0,
            /// <summary>The recording server connects to the device only when asked to.</summary>
            PassiveMode = 1,
            AvailableInPassiveMode = PassiveMode,
            /// <summary>In passive mode the service connection is kept open.</summary>
            KeepServiceConnection = 2,
            PreserveConnectionInactive = KeepServiceConnection,
        }

        [Flags]
        public enum VideoAnalyticsFlags
        {
            None = 0,
            AnalyzeColor = 1,
            AnalyzeGrayscale = 2,
            UseHardwareInsighter = 4,
            AnyEngine = AnalyzeColor | AnalyzeGrayscale | UseHardwareInsighter,
            CameraMetadata = 8,
            ExternalMetadata = 16,
            OPMSMetadata = 32,
        }

        public MotionDetectorModes MDMode { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DeviceGroup)]
    public partial class DeviceGroup : Resource
    {
        public DeviceGroup() : base(ResourceType.DeviceGroup)
        {
        }
    }

    /// <summary>
    /// A device model the server knows drivers for.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.DeviceModel)]
    public partial class DeviceModel : CsObject
    {
        public string Title { get; set; }

        public string ModelName { get; set; }

        public string Vendor { get; set; }

        public string DriverData { get; set; }

        public int ChannelCount { get; set; }

        public int LicenseChannelCount { get; set; }

        public int LicenseId { get; set; }

        public int Priority { get; set; }

        public DeviceModelCapabilities Capabilities { get; set; }

        public Dictionary<string, string> DataDict { get; set; } = new Dictionary<string, string>();
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.User)]
    public partial class User : Resource, IEnableable
    {
        bool IEnableable.IsEnabled
        {
            get => Enabled;
            set => Enabled = value;
        }

        public User() : base(ResourceType.User)
        {
        }

        public string LoginName { get; set; }

        public string FullName { get; set; }

        public string Password { get; set; }

        public string Email { get; set; }

        public bool Enabled { get; set; } = true;
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserGroup)]
    public partial class UserGroup : Resource
    {
        public UserGroup() : base(ResourceType.UserGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Folder)]
    public partial class Folder : Resource
    {
        public Folder() : base(ResourceType.Folder)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Organization)]
    public partial class Organization : Resource
    {
        public Organization() : base(ResourceType.Organization)
        {
        }

        /// <summary>
        /// The organization this one belongs to, 0 for a top-level one.
        /// </summary>
        public int OrganizationId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.BinaryData)]
    public partial class BinaryData : CsObject
    {
        public int ResourceId { get; set; }

        public string Name { get; set; }

        public byte[] Data { get; set; }

        public override int GetParentResourceId()
        {
            return ResourceId;
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.MailServer)]
    public partial class MailServer : Resource
    {
        public MailServer() : base(ResourceType.MailServer)
        {
        }

        public string Host { get; set; }

        public int Port { get; set; }

        public string Sender { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Map)]
    public partial class Map : Resource
    {
        public Map() : base(ResourceType.Map)
        {
        }

        public string UIData { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.MapItem)]
    public partial class MapItem : CsObject
    {
        /// <summary>
        /// The map the item is placed on.
        /// </summary>
        public int ResourceId { get; set; }

        public int Type { get; set; }

        public int LinkedResourceId { get; set; }

        public int LinkedResourceId2 { get; set; }

        public string UIData { get; set; }

        public bool Trackable { get; set; }

        public override int GetParentResourceId()
        {
            return ResourceId;
        }
    }
}
