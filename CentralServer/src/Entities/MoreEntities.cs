/*
 * Declares the stored entity classes of the central server. Each class names its kind through
 * CsObjectTypeAttribute, which CsObjectTypeMap reads to map kinds to classes, and most derive from
 * Resource and pass their resource type to its constructor. Classes that derive straight from
 * CsObject are child records: they override GetParentResourceId to return the id of the object
 * that owns them instead of the base 0. Public read-write properties are the stored values that
 * CsObject.AccessToData walks, while get-only members such as SharedChannel.Type are left out.
 * SharedChannel keeps its streaming settings as JSON, one kind at a time.
 */
using System;

namespace CentralServer
{
    [Serializable]
    [CsObjectType(CSObjectTypes.GeoMap)]
    public partial class GeoMap : Resource
    {
        /// <summary>
        /// The resource type passed here and the kind named by the attribute are separate values:
        /// the attribute decides ObjectType and which class CsObjectTypeMap returns, and this
        /// argument is what Resource is built with.
        /// </summary>
        public GeoMap() : base(ResourceType.Map)
        {
        }

        public string UIData { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.MapGroup)]
    public partial class MapGroup : Resource
    {
        /// <summary>
        /// Many group classes pass VisualGroup, so the resource type alone cannot tell map groups
        /// from layout, server or other groups; ObjectType, taken from the attribute, can.
        /// </summary>
        public MapGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ControlPanel)]
    public partial class ControlPanel : Resource
    {
        public ControlPanel() : base(ResourceType.Component)
        {
        }

        /// <summary>
        /// Spelled UiData here but UIData in GeoMap; AccessToData passes each property under its
        /// own name, so the two reach the data accessor as different names and are not
        /// interchangeable.
        /// </summary>
        public string UiData { get; set; }

        public int ServerId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ControlPanelGroup)]
    public partial class ControlPanelGroup : Resource
    {
        public ControlPanelGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.RecordingConfig)]
    public partial class RecordingConfig : Resource
    {
        public RecordingConfig() : base(ResourceType.Component)
        {
        }

        /// <summary>
        /// Plain ids of other objects. Nothing in this class checks that they name a
        /// RecordingProfile or a RecordingSchedule, and a new config holds 0 in both.
        /// </summary>
        public int RecordingProfileId { get; set; }

        public int ScheduleId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.RecordingProfile)]
    public partial class RecordingProfile : Resource
    {
        public RecordingProfile() : base(ResourceType.Component)
        {
        }

        /// <summary>
        /// Whether recording with this profile raises alerts on motion.
        /// </summary>
        public bool AlertOnMotion { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.RecordingSchedule)]
    public partial class RecordingSchedule : Resource
    {
        public RecordingSchedule() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.LayoutTemplate)]
    public partial class LayoutTemplate : Resource
    {
        /// <summary>
        /// LayoutTemplate and Layout both pass the Layout resource type, so only ObjectType
        /// separates a template from a layout.
        /// </summary>
        public LayoutTemplate() : base(ResourceType.Layout)
        {
        }

        /// <summary>
        /// For example, the Screens text "0,0,0.5,1;0.5,0,0.5,1" describes two viewports, the left
        /// and the right half of the screen. Invariant culture keeps '.' as the decimal mark, since
        /// a ',' mark would clash with the field separator.
        /// </summary>
        public int ColumnCount { get; set; }

        public int RowCount { get; set; }

        /// <summary>
        /// The template's viewports as fractions of the screen, one "x,y,width,height" group per
        /// viewport (invariant culture), groups separated by ';'.
        /// </summary>
        public string Screens { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Layout)]
    public partial class Layout : Resource
    {
        public Layout() : base(ResourceType.Layout)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.LayoutGroup)]
    public partial class LayoutGroup : Resource
    {
        public LayoutGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SharedLayout)]
    public partial class SharedLayout : Resource
    {
        public SharedLayout() : base(ResourceType.SharedLayout)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VideoWall)]
    public partial class VideoWall : Resource
    {
        public VideoWall() : base(ResourceType.VideoWall)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VideoWallGroup)]
    public partial class VideoWallGroup : Resource
    {
        public VideoWallGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserButton)]
    public partial class UserButton : Resource
    {
        public UserButton() : base(ResourceType.UserButton)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserButtonGroup)]
    public partial class UserButtonGroup : Resource
    {
        public UserButtonGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VisualGroup)]
    public partial class VisualGroup : Resource
    {
        public VisualGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ClientUnit)]
    public partial class ClientUnit : Resource
    {
        public ClientUnit() : base(ResourceType.Workstation)
        {
        }

        public ClientUnitType UnitType { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ClientUnitGroup)]
    public partial class ClientUnitGroup : Resource
    {
        public ClientUnitGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.FailoverCluster)]
    public partial class FailoverCluster : Resource
    {
        public FailoverCluster() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ServerGroup)]
    public partial class ServerGroup : Resource
    {
        public ServerGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Policies)]
    public partial class Policies : Resource
    {
        /// <summary>
        /// A new Policies holds an empty CyberSecurityItems list and null SystemPolicies and
        /// BookmarkPolicy. All three are read-write, so AccessToData passes them as stored values.
        /// Clone shares the list with its copy, so give a copy a new list before adding to it.
        /// </summary>
        public Policies() : base(ResourceType.Component)
        {
        }

        /// <summary>
        /// Names of the cyber-security rules the system enforces (added for the administration client's
        /// CyberSecuritySettings).
        /// </summary>
        public System.Collections.Generic.List<string> CyberSecurityItems { get; set; } = new System.Collections.Generic.List<string>();

        /// <summary>
        /// System-wide switches (read and written through PoliciesExtensions.Get/SetSystemPolicies); null when
        /// the policy object holds none.
        /// </summary>
        public SystemPolicies SystemPolicies { get; set; }

        /// <summary>
        /// Bookmark severity colours (read and written through BookmarkPolicyExtensions.Get/SetBookmarkPolicy);
        /// null when the policy object holds none.
        /// </summary>
        public ServerBookmarkPolicy BookmarkPolicy { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SharedChannel)]
    public partial class SharedChannel : Resource
    {
        /// <summary>
        /// The new Type property hides the resource type only where the variable is typed as
        /// SharedChannel. Through a Resource or CsObject reference the base member is used, since
        /// hiding is resolved at compile time.
        /// </summary>
        public SharedChannel() : base(ResourceType.Component)
        {
        }

        public int SourceId { get; set; }

        public bool UseSubstream { get; set; }

        /// <summary>
        /// Where the channel is streamed to; set by the Set...Config methods.
        /// </summary>
        public SharedChannelTypes SharingType { get; set; }

        /// <summary>
        /// The streaming settings of <see cref="SharingType"/>, as JSON.
        /// </summary>
        public string SharingConfig { get; set; }

        /// <summary>
        /// The kind of sharing (hides the resource type, which is always a component).
        /// </summary>
        public new SharedChannelTypes Type => SharingType;

        /// <summary>
        /// Each getter returns settings only when the channel was last set to that kind. After
        /// SetWowzaConfig, for example, GetConfigAsYoutube returns a fresh empty config even though
        /// the Wowza JSON is still stored.
        /// </summary>
        public GenericRtmpConfig GetConfigAsYoutube() => GetConfig(SharedChannelTypes.YouTube);

        public GenericRtmpConfig GetConfigAsWowza() => GetConfig(SharedChannelTypes.Wowza);

        public GenericRtmpConfig GetConfigAsGenericRtmp() => GetConfig(SharedChannelTypes.Generic);

        /// <summary>
        /// Each setter changes SharingType as well as the JSON, so only one kind's settings are
        /// kept, and setting a second kind replaces the first.
        /// </summary>
        public void SetYoutubeConfig(GenericRtmpConfig config) => SetConfig(SharedChannelTypes.YouTube, config);

        public void SetWowzaConfig(GenericRtmpConfig config) => SetConfig(SharedChannelTypes.Wowza, config);

        public void SetGenericRtmpConfig(GenericRtmpConfig config) => SetConfig(SharedChannelTypes.Generic, config);

        /// <summary>
        /// The stored settings when they are of the kind asked for; otherwise empty settings.
        /// </summary>
        private GenericRtmpConfig GetConfig(SharedChannelTypes type)
        {
            // A channel of kind None, of another kind, or without JSON gets a new empty config, so
            // callers never receive null.
            if (SharingType != type || string.IsNullOrEmpty(SharingConfig))
                return new GenericRtmpConfig();
            // The JSON text null deserializes to null, hence the fallback; text that is not valid
            // JSON makes Json.NET throw instead.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GenericRtmpConfig>(SharingConfig) ?? new GenericRtmpConfig();
        }

        private void SetConfig(SharedChannelTypes type, GenericRtmpConfig config)
        {
            SharingType = type;
            // A null config is stored as an empty one, so a later get of this kind returns an
            // object with null Url and credentials rather than null.
            SharingConfig = Newtonsoft.Json.JsonConvert.SerializeObject(config ?? new GenericRtmpConfig());
        }
    }

    /// <summary>
    /// These are the values SharingType holds. None, the default of a new channel, matches none of
    /// the three getters, so all of them return empty settings.
    /// </summary>
    public enum SharedChannelTypes
    {
        None = 0,
        Generic = 1,
        YouTube = 2,
        Wowza = 3,
    }

    /// <summary>
    /// Where and how a shared channel is pushed over RTMP.
    /// </summary>
    [Serializable]
    public class GenericRtmpConfig
    {
        /// <summary>
        /// Json.NET stores these under their property names in SharingConfig. If one is renamed,
        /// JSON already stored under the old name is by default not read into it, and that property
        /// comes back empty.
        /// </summary>
        public string Url { get; set; }

        public bool EnableAudio { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ExternalService)]
    public partial class ExternalService : Resource, IParameterData
    {
        public ExternalService() : base(ResourceType.ExternalService)
        {
        }

        public int ServerId { get; set; }

        /// <summary>
        /// Implements IParameterData; the text is stored as it is, so its format is up to the code
        /// that writes it.
        /// </summary>
        public string ParameterData { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ExternalServiceGroup)]
    public partial class ExternalServiceGroup : Resource
    {
        public ExternalServiceGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DataSource)]
    public partial class DataSource : Resource, IEnableable
    {
        public DataSource() : base(ResourceType.DataSource)
        {
        }

        /// <summary>
        /// Implements IEnableable; a new data source starts with IsEnabled false.
        /// </summary>
        public bool IsEnabled { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DataSourceProfile)]
    public partial class DataSourceProfile : Resource
    {
        public DataSourceProfile() : base(ResourceType.DataSourceProfile)
        {
        }

        public int DatabaseId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DataChannel)]
    public partial class DataChannel : Resource
    {
        public DataChannel() : base(ResourceType.DataChannel)
        {
        }

        public System.Guid SourceGuid { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.DataChannelGroup)]
    public partial class DataChannelGroup : Resource
    {
        public DataChannelGroup() : base(ResourceType.VisualGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.GsmModem)]
    public partial class GsmModem : Resource
    {
        public GsmModem() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ModbusClient)]
    public partial class ModbusClient : Resource
    {
        public ModbusClient() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.MqttClient)]
    public partial class MqttClient : Resource
    {
        public MqttClient() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ReportConfig)]
    public partial class ReportConfig : Resource, IParameterData
    {
        public ReportConfig() : base(ResourceType.Component)
        {
        }

        public int MailServerId { get; set; }

        public string Email { get; set; }

        public bool Auto { get; set; }

        /// <summary>
        /// The period the report covers.
        /// </summary>
        public ReportDateRanges DateRange { get; set; }

        /// <summary>
        /// How often an automatic report is made and sent.
        /// </summary>
        public ReportDateRanges ExecutionInterval { get; set; }

        /// <summary>
        /// The report's settings (a CounterReportConfig), written by ParameterHelper.
        /// </summary>
        public string ParameterData { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.EventSchedule)]
    public partial class EventSchedule : Resource
    {
        public EventSchedule() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.ScheduledPermission)]
    public partial class ScheduledPermission : Resource
    {
        public ScheduledPermission() : base(ResourceType.Component)
        {
        }

        /// <summary>
        /// Both are plain ids, and nothing in this class checks that TimeFrom comes before TimeTo.
        /// </summary>
        public int RecipientId { get; set; }

        public int ResourceId { get; set; }

        public System.DateTime TimeFrom { get; set; }

        public System.DateTime TimeTo { get; set; }

        public bool AutoDelete { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Event)]
    public partial class Event : Resource, IParameterData
    {
        public Event() : base(ResourceType.Component)
        {
        }

        /// <summary>
        /// Inside this class, EventType names this property of type EventTypes, not the EventType
        /// enum of CentralServer.Audit, which is a different type with its own values.
        /// </summary>
        public EventTypes EventType { get; set; }

        public int ResourceParameterId { get; set; }

        public string ParameterData { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Action)]
    public partial class Action : Resource, IParameterData
    {
        /// <summary>
        /// Inside namespace CentralServer, the simple name Action binds to this class before the
        /// System.Action delegate brought in by using System, so code in this namespace that needs
        /// the delegate must write System.Action.
        /// </summary>
        public Action() : base(ResourceType.Component)
        {
        }

        public ActionTypes ActionType { get; set; }

        public int ResourceParameterId { get; set; }

        public string ParameterData { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.GlobalEvent)]
    public partial class GlobalEvent : Resource
    {
        public GlobalEvent() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.EventCondition)]
    public partial class EventCondition : Resource
    {
        public EventCondition() : base(ResourceType.Component)
        {
        }

        /// <summary>
        /// The server that evaluates the condition.
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// The state the condition has before any event sets it.
        /// </summary>
        public bool DefaultState { get; set; }

        /// <summary>
        /// Whether the server keeps the state across its restarts.
        /// </summary>
        public bool SaveState { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Indicator)]
    public partial class Indicator : Resource
    {
        public Indicator() : base(ResourceType.Indicator)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Webpage)]
    public partial class Webpage : Resource
    {
        public Webpage() : base(ResourceType.Webpage)
        {
        }

        public string Url { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Door)]
    public partial class Door : Resource
    {
        public Door() : base(ResourceType.Door)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.MapLink)]
    public partial class MapLink : Resource
    {
        public MapLink() : base(ResourceType.MapLink)
        {
        }

        public int LinkedResourceId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.PortalLinked)]
    public partial class PortalLinked : Resource
    {
        public PortalLinked() : base(ResourceType.PortalLinked)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SoftwareCounter)]
    public partial class SoftwareCounter : Resource
    {
        public SoftwareCounter() : base(ResourceType.resty_softwarecounter_118)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.VCACounter)]
    public partial class VcaCounter : Resource
    {
        /// <summary>
        /// The class is named VcaCounter while its kind is CSObjectTypes.VCACounter;
        /// CsObjectTypeMap maps by the attribute, so the class name plays no part in the lookup.
        /// </summary>
        public VcaCounter() : base(ResourceType.resty_vcacounter_109)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.OpcClientConfig)]
    public partial class OpcClientConfig : Resource, IEnableable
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

        /// <summary>
        /// Stored on its own, as Password is; nothing in this class derives either one from the
        /// other.
        /// </summary>
        public bool IsPasswordSet { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Variable)]
    public partial class Variable : Resource
    {
        public Variable() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Tag)]
    public partial class Tag : Resource
    {
        public Tag() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SubjectFr)]
    public partial class SubjectFr : Resource
    {
        public SubjectFr() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.SubjectLpr)]
    public partial class SubjectLpr : Resource
    {
        public SubjectLpr() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.Network)]
    public partial class Network : Resource
    {
        public Network() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.TimeSeriesDatabase)]
    public partial class TimeSeriesDatabase : Resource, IEnableable
    {
        public TimeSeriesDatabase() : base(ResourceType.TimeSeriesDatabase)
        {
        }

        /// <summary>
        /// Inside this class the name SystemId means this string property, so the SystemId that
        /// CsObject.IsSystemObject uses must be qualified in any code added here.
        /// </summary>
        public string SystemId { get; set; }

        public bool IsEnabled { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.OnvifServer)]
    public partial class OnvifServer : Resource
    {
        public OnvifServer() : base(ResourceType.Component)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.BookmarkEscalationRule)]
    public partial class BookmarkEscalationRule : Resource, IEnableable
    {
        /// <summary>
        /// A new rule has null filters, which match any severity and state, null actions, which
        /// change nothing, and TimeoutSeconds 0; a timeout of 900 waits fifteen minutes. BeginTime
        /// starts as DateTime.MinValue.
        /// </summary>
        public BookmarkEscalationRule() : base(ResourceType.BookmarkEscalationRule)
        {
        }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// When the rule takes effect, in server time.
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// How long a bookmark matching the filters stays unhandled before the rule acts.
        /// </summary>
        public int TimeoutSeconds { get; set; }

        /// <summary>
        /// Bookmarks of this severity only; null for any.
        /// </summary>
        public Severity? FilterSeverity { get; set; }

        /// <summary>
        /// Bookmarks in this state only; null for any.
        /// </summary>
        public BookmarkState? FilterState { get; set; }

        /// <summary>
        /// The severity the rule sets; null leaves it.
        /// </summary>
        public Severity? ActionSeverity { get; set; }

        /// <summary>
        /// The state the rule sets; null leaves it.
        /// </summary>
        public BookmarkState? ActionState { get; set; }

        /// <summary>
        /// A comment the rule adds; null adds none.
        /// </summary>
        public string ActionComment { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserCalendar)]
    public partial class UserCalendar : Resource
    {
        public UserCalendar() : base(ResourceType.Component)
        {
        }

        public int ServerId { get; set; }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.UserGroupLdap)]
    public partial class UserGroupLdap : Resource
    {
        /// <summary>
        /// UserGroupLdap takes the UserGroup resource type, unlike the group classes that pass
        /// VisualGroup.
        /// </summary>
        public UserGroupLdap() : base(ResourceType.UserGroup)
        {
        }
    }

    [Serializable]
    [CsObjectType(CSObjectTypes.AccessControlConfig)]
    public partial class AccessControlConfig : Resource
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
    public partial class ControlPanelItem : CsObject
    {
        public int ControlPanelId { get; set; }

        public int Index { get; set; }

        public string Title { get; set; }

        public int ItemId { get; set; }

        /// <summary>
        /// Clone shares this array with the copy, since CsObject.Clone is a memberwise copy; give a
        /// copy its own icon by assigning a new array, not by writing into this one.
        /// </summary>
        public byte[] IconData { get; set; }

        /// <summary>
        /// Replaces the base 0 with the panel's id; an item whose ControlPanelId was never set
        /// still returns 0, like an object with no parent.
        /// </summary>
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
    public partial class RecordingScheduleItem : CsObject
    {
        public int ResourceId { get; set; }

        /// <summary>
        /// Start of the entry, in seconds from the start of the (UTC) week.
        /// </summary>
        public int Time { get; set; }

        /// <summary>
        /// Time counts seconds from the week's start. A week holds 604800 seconds, so a start
        /// within it runs from 0 to 604799, and 183600 is 2 days and 3 hours in (2 × 86400 + 3 ×
        /// 3600).
        /// </summary>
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
    public partial class ResourceIcon : CsObject
    {
        public int ResourceId { get; set; }

        public byte[] IconData { get; set; }

        /// <summary>
        /// Returns the owner's id; as with the other child records, this is 0 until ResourceId is
        /// set.
        /// </summary>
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
    public partial class UserProfile : CsObject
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
    public partial class EventScheduleItem : CsObject
    {
        public int ResourceId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Start and end of the entry, in seconds from the start of the (UTC) week.
        /// </summary>
        public int TimeFrom { get; set; }

        /// <summary>
        /// Counts the same way as TimeFrom. An entry from 09:00 to 17:00 on the week's first day
        /// has TimeFrom 32400 and TimeTo 61200; on the second day the values are 118800 and 147600.
        /// </summary>
        public int TimeTo { get; set; }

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
    public partial class Connection : CsObject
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
    public partial class OnvifServerChannel : CsObject
    {
        public int ParentId { get; set; }

        /// <summary>
        /// Uses ParentId where the other child records use ResourceId or a similar field; the base
        /// method always returns 0.
        /// </summary>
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
    public partial class DoorConfig : CsObject
    {
        public int AccessControlId { get; set; }

        /// <summary>
        /// DoorConfig and the three security configs below all return AccessControlId, so each of
        /// the four reports that id as its parent.
        /// </summary>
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
    public partial class SecurityZoneConfig : CsObject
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
    public partial class SecurityOutputConfig : CsObject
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
    public partial class SecurityPartitionConfig : CsObject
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
    public partial class StorageDirectory : CsObject
    {
        public int StorageId { get; set; }

        public string Path { get; set; }

        public long QuotaSpace { get; set; }

        public int PriorityIndex { get; set; }

        /// <summary>
        /// Returns StorageId; like the other child records, this class has no Resource base and
        /// passes no resource type.
        /// </summary>
        public override int GetParentResourceId()
        {
            return StorageId;
        }
    }

    /// <summary>
    /// A rule that runs actions when its events occur.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.EventActionRule)]
    public partial class EventActionRule : Resource
    {
        /// <summary>
        /// Like Event and Action, the rule takes the Component resource type.
        /// </summary>
        public EventActionRule() : base(ResourceType.Component)
        {
        }
    }
}
