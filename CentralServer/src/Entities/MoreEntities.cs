using System;

namespace CentralServer
{
    [Serializable]
    [CsObjectType(CSObjectTypes.GeoMap)]
    public class GeoMap : Resource
    {
        public GeoMap() : base(ResourceType.Map)
        {
        }

        public string UIData { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.MapGroup)]
    public class MapGroup : Resource
    {
        public MapGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ControlPanel)]
    public class ControlPanel : Resource
    {
        public ControlPanel() : base(ResourceType.Component)
        {
        }

        public string UiData { get; set; }

        public int ServerId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ControlPanelGroup)]
    public class ControlPanelGroup : Resource
    {
        public ControlPanelGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.RecordingConfig)]
    public class RecordingConfig : Resource
    {
        public RecordingConfig() : base(ResourceType.Component)
        {
        }

        public int RecordingProfileId { get; set; }

        public int ScheduleId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.RecordingProfile)]
    public class RecordingProfile : Resource
    {
        public RecordingProfile() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.RecordingSchedule)]
    public class RecordingSchedule : Resource
    {
        public RecordingSchedule() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.LayoutTemplate)]
    public class LayoutTemplate : Resource
    {
        public LayoutTemplate() : base(ResourceType.Layout)
        {
        }

        public int ColumnCount { get; set; }

        public int RowCount { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Layout)]
    public class Layout : Resource
    {
        public Layout() : base(ResourceType.Layout)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.LayoutGroup)]
    public class LayoutGroup : Resource
    {
        public LayoutGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SharedLayout)]
    public class SharedLayout : Resource
    {
        public SharedLayout() : base(ResourceType.SharedLayout)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VideoWall)]
    public class VideoWall : Resource
    {
        public VideoWall() : base(ResourceType.VideoWall)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VideoWallGroup)]
    public class VideoWallGroup : Resource
    {
        public VideoWallGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserButton)]
    public class UserButton : Resource
    {
        public UserButton() : base(ResourceType.UserButton)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserButtonGroup)]
    public class UserButtonGroup : Resource
    {
        public UserButtonGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VisualGroup)]
    public class VisualGroup : Resource
    {
        public VisualGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ClientUnit)]
    public class ClientUnit : Resource
    {
        public ClientUnit() : base(ResourceType.Workstation)
        {
        }

        public ClientUnitType UnitType { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ClientUnitGroup)]
    public class ClientUnitGroup : Resource
    {
        public ClientUnitGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.FailoverCluster)]
    public class FailoverCluster : Resource
    {
        public FailoverCluster() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ServerGroup)]
    public class ServerGroup : Resource
    {
        public ServerGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Policies)]
    public class Policies : Resource
    {
        public Policies() : base(ResourceType.Component)
        {
        }

        /// <summary>
        /// Names of the cyber-security rules the system enforces (added for the administration client's
        /// CyberSecuritySettings).
        /// </summary>
        public System.Collections.Generic.List<string> CyberSecurityItems { get; set; } = new System.Collections.Generic.List<string>();
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SharedChannel)]
    public class SharedChannel : Resource
    {
        public SharedChannel() : base(ResourceType.Component)
        {
        }

        public int SourceId { get; set; }

        public bool UseSubstream { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ExternalService)]
    public class ExternalService : Resource
    {
        public ExternalService() : base(ResourceType.ExternalService)
        {
        }

        public int ServerId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ExternalServiceGroup)]
    public class ExternalServiceGroup : Resource
    {
        public ExternalServiceGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DataSource)]
    public class DataSource : Resource
    {
        public DataSource() : base(ResourceType.DataSource)
        {
        }

        public bool IsEnabled { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DataSourceProfile)]
    public class DataSourceProfile : Resource
    {
        public DataSourceProfile() : base(ResourceType.DataSourceProfile)
        {
        }

        public int DatabaseId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DataChannel)]
    public class DataChannel : Resource
    {
        public DataChannel() : base(ResourceType.DataChannel)
        {
        }

        public System.Guid SourceGuid { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DataChannelGroup)]
    public class DataChannelGroup : Resource
    {
        public DataChannelGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.GsmModem)]
    public class GsmModem : Resource
    {
        public GsmModem() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ModbusClient)]
    public class ModbusClient : Resource
    {
        public ModbusClient() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.MqttClient)]
    public class MqttClient : Resource
    {
        public MqttClient() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ReportConfig)]
    public class ReportConfig : Resource
    {
        public ReportConfig() : base(ResourceType.Component)
        {
        }

        public int MailServerId { get; set; }

        public string Email { get; set; }

        public bool Auto { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.EventSchedule)]
    public class EventSchedule : Resource
    {
        public EventSchedule() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ScheduledPermission)]
    public class ScheduledPermission : Resource
    {
        public ScheduledPermission() : base(ResourceType.Component)
        {
        }

        public int RecipientId { get; set; }

        public int ResourceId { get; set; }

        public System.DateTime TimeFrom { get; set; }

        public System.DateTime TimeTo { get; set; }

        public bool AutoDelete { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Event)]
    public class Event : Resource
    {
        public Event() : base(ResourceType.Component)
        {
        }

        public int ResourceParameterId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Action)]
    public class Action : Resource
    {
        public Action() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.GlobalEvent)]
    public class GlobalEvent : Resource
    {
        public GlobalEvent() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.EventCondition)]
    public class EventCondition : Resource
    {
        public EventCondition() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Indicator)]
    public class Indicator : Resource
    {
        public Indicator() : base(ResourceType.Indicator)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Webpage)]
    public class Webpage : Resource
    {
        public Webpage() : base(ResourceType.Webpage)
        {
        }

        public string Url { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Door)]
    public class Door : Resource
    {
        public Door() : base(ResourceType.Door)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.MapLink)]
    public class MapLink : Resource
    {
        public MapLink() : base(ResourceType.MapLink)
        {
        }

        public int LinkedResourceId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.PortalLinked)]
    public class PortalLinked : Resource
    {
        public PortalLinked() : base(ResourceType.PortalLinked)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SoftwareCounter)]
    public class SoftwareCounter : Resource
    {
        public SoftwareCounter() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VCACounter)]
    public class VcaCounter : Resource
    {
        public VcaCounter() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.OpcClientConfig)]
    public class OpcClientConfig : Resource
    {
        public OpcClientConfig() : base(ResourceType.Component)
        {
        }

        public int ServerId { get; set; }

        public bool IsEnabled { get; set; }

        public string Host { get; set; }

        public string User { get; set; }

        public string ProgId { get; set; }

        public string Password { get; set; }

        public bool IsPasswordSet { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Variable)]
    public class Variable : Resource
    {
        public Variable() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Tag)]
    public class Tag : Resource
    {
        public Tag() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SubjectFr)]
    public class SubjectFr : Resource
    {
        public SubjectFr() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SubjectLpr)]
    public class SubjectLpr : Resource
    {
        public SubjectLpr() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Network)]
    public class Network : Resource
    {
        public Network() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TimeSeriesDatabase)]
    public class TimeSeriesDatabase : Resource
    {
        public TimeSeriesDatabase() : base(ResourceType.TimeSeriesDatabase)
        {
        }

        public string SystemId { get; set; }

        public bool IsEnabled { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.OnvifServer)]
    public class OnvifServer : Resource
    {
        public OnvifServer() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.BookmarkEscalationRule)]
    public class BookmarkEscalationRule : Resource
    {
        public BookmarkEscalationRule() : base(ResourceType.BookmarkEscalationRule)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserCalendar)]
    public class UserCalendar : Resource
    {
        public UserCalendar() : base(ResourceType.Component)
        {
        }

        public int ServerId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserGroupLdap)]
    public class UserGroupLdap : Resource
    {
        public UserGroupLdap() : base(ResourceType.UserGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.AccessControlConfig)]
    public class AccessControlConfig : Resource
    {
        public AccessControlConfig() : base(ResourceType.Component)
        {
        }
    }

    /// <summary>
    /// Belongs to the object named by ControlPanelId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.ControlPanelItem)]
    public class ControlPanelItem : CsObject
    {
        public int ControlPanelId { get; set; }

        public int Index { get; set; }

        public string Title { get; set; }

        public int ItemId { get; set; }

        public byte[] IconData { get; set; }

        public override int GetParentResourceId()
        {
            return ControlPanelId;
        }
    }

    /// <summary>
    /// Belongs to the object named by ResourceId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.RecordingScheduleItem)]
    public class RecordingScheduleItem : CsObject
    {
        public int ResourceId { get; set; }

        public int RecordingProfileResourceId { get; set; }

        public override int GetParentResourceId()
        {
            return ResourceId;
        }
    }

    /// <summary>
    /// Belongs to the object named by ResourceId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.ResourceIcon)]
    public class ResourceIcon : CsObject
    {
        public int ResourceId { get; set; }

        public byte[] IconData { get; set; }

        public override int GetParentResourceId()
        {
            return ResourceId;
        }
    }

    /// <summary>
    /// Belongs to the object named by ResourceId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.UserProfile)]
    public class UserProfile : CsObject
    {
        public int ResourceId { get; set; }

        public override int GetParentResourceId()
        {
            return ResourceId;
        }
    }

    /// <summary>
    /// Belongs to the object named by ResourceId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.EventScheduleItem)]
    public class EventScheduleItem : CsObject
    {
        public int ResourceId { get; set; }

        public string Title { get; set; }

        public override int GetParentResourceId()
        {
            return ResourceId;
        }
    }

    /// <summary>
    /// Belongs to the object named by ResourceId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.Connection)]
    public class Connection : CsObject
    {
        public int ResourceId { get; set; }

        public override int GetParentResourceId()
        {
            return ResourceId;
        }
    }

    /// <summary>
    /// Belongs to the object named by ParentId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.OnvifServerChannel)]
    public class OnvifServerChannel : CsObject
    {
        public int ParentId { get; set; }

        public override int GetParentResourceId()
        {
            return ParentId;
        }
    }

    /// <summary>
    /// Belongs to the object named by AccessControlId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.DoorConfig)]
    public class DoorConfig : CsObject
    {
        public int AccessControlId { get; set; }

        public override int GetParentResourceId()
        {
            return AccessControlId;
        }
    }

    /// <summary>
    /// Belongs to the object named by AccessControlId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.SecurityZoneConfig)]
    public class SecurityZoneConfig : CsObject
    {
        public int AccessControlId { get; set; }

        public override int GetParentResourceId()
        {
            return AccessControlId;
        }
    }

    /// <summary>
    /// Belongs to the object named by AccessControlId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.SecurityOutputConfig)]
    public class SecurityOutputConfig : CsObject
    {
        public int AccessControlId { get; set; }

        public override int GetParentResourceId()
        {
            return AccessControlId;
        }
    }

    /// <summary>
    /// Belongs to the object named by AccessControlId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.SecurityPartitionConfig)]
    public class SecurityPartitionConfig : CsObject
    {
        public int AccessControlId { get; set; }

        public override int GetParentResourceId()
        {
            return AccessControlId;
        }
    }

    /// <summary>
    /// Belongs to the object named by StorageId.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.StorageDirectory)]
    public class StorageDirectory : CsObject
    {
        public int StorageId { get; set; }

        public string Path { get; set; }

        public long QuotaSpace { get; set; }

        public int PriorityIndex { get; set; }

        public override int GetParentResourceId()
        {
            return StorageId;
        }
    }

}
