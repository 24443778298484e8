/*
 * Declares the numeric vocabularies shared with the central server: object types, resource kinds,
 * databases, licence features, and several permission, licence and capability sets. The numbers
 * are what get stored and compared, so existing values must stay as they are. Several enums give
 * one value more than one name. The [Flags] enums use one bit per member so that members combine
 * with bitwise or. ResourceType reuses CSObjectTypes numbers where a kind is also an object type
 * and places most other kinds at 1002 and above.
 */
using System;

namespace CentralServer
{
    /// <summary>
    /// Kinds of objects the central server stores; every entity class names its kind with
    /// <see cref="CsObjectTypeAttribute"/>.
    /// </summary>
    public enum CSObjectTypes
    {
        /// <summary>
        /// Zero is also what an unassigned field of this enum holds.
        /// </summary>
        Unknown = 0,
        Resource = 1,
        Relation = 2,
        Permission = 3,
        UserFolderRelation = 4,
        ResourceFolderRelation = 5,
        /// <summary>
        /// Values are explicit and grouped in steps of ten with gaps between the groups, so adding
        /// or reordering members changes no existing number.
        /// </summary>
        Server = 10,
        ServerStorage = 11,
        ServerGroup = 12,
        StorageLocation = 13,
        Partition = 14,
        PolicyTypeServer = 15,
        Policies = 16,
        Setting = 17,
        Device = 20,
        DeviceChannel = 21,
        DeviceGroup = 22,
        DeviceGroupAssignment = 23,
        DeviceModel = 24,
        DeviceModelWrapper = 25,
        Channel = 26,
        ChannelResource = 27,
        ReplicationChannel = 28,
        ManagedDeviceBase = 29,
        ManagedGateway = 30,
        InputDevice = 31,
        Firmware = 32,
        DeviceMicrosoftSqlServerConverter = 33,
        User = 40,
        UserGroup = 41,
        /// <summary>
        /// Alias with the same value 41 as UserGroup: parsing either spelling gives one value, and
        /// ToString returns only one of the two names.
        /// </summary>
        Usergroup = UserGroup,
        UserProfile = 42,
        UserCalendar = 43,
        UserButton = 44,
        Computerusergroup = 45,
        Role = 46,
        AdminRole = 47,
        Folder = 50,
        Organization = 51,
        ObjectList = 52,
        Profile = 53,
        Map = 60,
        MapLink = 61,
        Layout = 62,
        SharedLayout = 63,
        VideoWall = 64,
        Webpage = 65,
        Indicator = 66,
        Door = 67,
        PortalLinked = 68,
        DefaultGraphic = 69,
        ResourceIcon = 70,
        Font = 71,
        BinaryData = 72,
        SoundFile = 73,
        VideoFile = 74,
        FaceList = 75,
        MailServer = 80,
        DataSource = 81,
        DataSourceProfile = 82,
        TimeSeriesDatabase = 83,
        OpcClients = 84,
        OpcClientConfig = 85,
        RemoteRigLdapServer = 86,
        RemoteConsoleServer = 87,
        MonitoringStation = 88,
        ControlPanel = 89,
        ControllerConfigGroup = 90,
        Task = 100,
        Schedule = 101,
        Holiday = 102,
        HolidayGroup = 103,
        EventActionRule = 104,
        EventSelectorGroup = 105,
        AlarmRoute = 106,
        BookmarkEscalationRule = 107,
        VCACounter = 108,
        /// <summary>
        /// Alias of VCACounter (108); the two names compare equal.
        /// </summary>
        VcaCounter = VCACounter,
        SoftwareCounter = 109,
        Playback = 110,
        Playlist = 111,
        PlaylistItem = 112,
        Campaign = 113,
        CampaignItem = 114,
        DemoLimitation = 115,
        Template = 120,
        TemplateAssignment = 121,
        TemplateAssignmentGroup = 122,
        TemplateCategory = 123,
        TemplateFont = 124,
        TemplateGroup = 125,
        TemplateItem = 126,
        TemplateResource = 127,
        TemplateSchedule = 128,
        TemplateVariable = 129,
        MapItem = 130,
        /// <summary>
        /// These values and altresourceable (9998) sit far above the grouped ranges, so a numeric
        /// range check on this enum has to allow them.
        /// </summary>
        Map_10012 = 10012,
        BinaryData_10013 = 10013,
        GeoMap = 200,
        MapGroup = 201,
        ControlPanelGroup = 202,
        RecordingConfig = 203,
        RecordingProfile = 204,
        RecordingSchedule = 205,
        LayoutTemplate = 206,
        LayoutGroup = 207,
        VideoWallGroup = 208,
        UserButtonGroup = 209,
        VisualGroup = 210,
        ClientUnit = 211,
        ClientUnitGroup = 212,
        FailoverCluster = 213,
        SharedChannel = 214,
        ExternalService = 215,
        ExternalServiceGroup = 216,
        DataChannel = 217,
        DataChannelGroup = 218,
        GsmModem = 219,
        ModbusClient = 220,
        MqttClient = 221,
        ReportConfig = 222,
        EventSchedule = 223,
        ScheduledPermission = 224,
        Event = 225,
        Action = 226,
        GlobalEvent = 227,
        EventCondition = 228,
        Variable = 229,
        Tag = 230,
        SubjectFr = 231,
        SubjectLpr = 232,
        Network = 233,
        OnvifServer = 234,
        UserGroupLdap = 235,
        AccessControlConfig = 236,
        ControlPanelItem = 237,
        RecordingScheduleItem = 238,
        EventScheduleItem = 239,
        Connection = 240,
        OnvifServerChannel = 241,
        DoorConfig = 242,
        SecurityZoneConfig = 243,
        SecurityOutputConfig = 244,
        SecurityPartitionConfig = 245,
        StorageDirectory = 246,
        OAuth2AuthProvider = 247,
        DeviceChannelGroup = 248,
        altresourceable = 9998,
    }

    /// <summary>
    /// Kind of a resource, the node type of the resource graph. A kind that is also an object type has
    /// the CSObjectTypes number, since the client compares the two as integers.
    /// </summary>
    public enum ResourceType
    {
        Unknown = 0,
        /// <summary>
        /// Every kind, where a kind is asked for (the permission verbs between kinds); the same value as
        /// <see cref="Unknown"/>, which those look-ups take for no restriction.
        /// </summary>
        Any = Unknown,
        /// <summary>
        /// Members are not in numeric order (Channel 26 comes before DeviceChannel 21), so nothing
        /// may rely on declaration order; only the numbers count.
        /// </summary>
        Server = 10,
        Device = 20,
        Channel = 26,
        DeviceChannel = 21,
        DeviceGroup = 22,
        /// <summary>
        /// Kinds with no object-type counterpart run from 1002 to 1015.
        /// </summary>
        CameraDevice = 1002,
        NoDevice = 1003,
        MultipleDevicesDevice = 1004,
        MultipleDevicesChannel = 1005,
        ChannelResource = 27,
        Component = 1006,
        User = 40,
        UserGroup = 41,
        AdminGroup = 1007,
        ComputerUserGroup = 45,
        Workstation = 1008,
        SecurityDescriptor = 1009,
        Organization = 51,
        Folder = 50,
        Map = 60,
        MapLink = 61,
        Layout = 62,
        SharedLayout = 63,
        VideoWall = 64,
        UserButton = 44,
        Webpage = 65,
        Indicator = 66,
        Door = 67,
        PortalLinked = 68,
        VisualGroup = 210,
        Icon = 1010,
        DataSource = 81,
        DataSourceProfile = 82,
        DataChannel = 217,
        ExternalService = 215,
        BookmarkEscalationRule = 107,
        VCASecondaryMappings = 1011,
        SystemObjectAction = 1012,
        ServerDiscovery = 1013,
        AlarmZoneActionMap = 1014,
        /// <summary>
        /// A digital certificate kept under a server, which the server's HTTPS endpoint may serve.
        /// </summary>
        DigitalCertificate = 1015,
        /// <summary>
        /// Same numbers as the CSObjectTypes members of the same names: ServerStorage 11,
        /// MailServer 80, TimeSeriesDatabase 83.
        /// </summary>
        ServerStorage = 11,
        MailServer = 80,
        TimeSeriesDatabase = 83,
        resty_vcacounter_109 = 109,
        resty_softwarecounter_118 = 118,
        resty_altresourceable_9998 = 9998,
        DeviceChannelGroup = 248,
    }

    /// <summary>
    /// The server database an object is kept in.
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// -1 lies outside the real databases, which count from 0, so a zero-initialised field
        /// reads as Main, not Undefined.
        /// </summary>
        Undefined = -1,
        Main = 0,
        /// <summary>
        /// Default, GARVANEX, Configuration and SystemDatabase are aliases, each equal to the
        /// member above it, so a switch cannot list two names of one value as separate cases.
        /// </summary>
        Default = Main,
        GARVANEX = Main,
        Config = 1,
        Configuration = Config,
        Access = 2,
        Vms = 3,
        Live = 4,
        System = 5,
        SystemDatabase = System,
        Master = 6,
        Central = 7,
        Single = 8,
        ServerDatabase = 9,
    }

    /// <summary>
    /// Licensed features a server licence may grant.
    /// </summary>
    public enum Feature
    {
        /// <summary>
        /// Members after None have no explicit values and are numbered 1, 2, 3 in declaration order
        /// (AccessCenter 1, AudioRecording 2), so inserting or sorting a member shifts every later
        /// number.
        /// </summary>
        None = 0,
        AccessCenter,
        AudioRecording,
        CyberSecuritySettings,
        DemoLicense,
        EventRecording,
        ExtendedGE089SSpecialization,
        MailSupport,
        ManagedDevices,
        MultiServer,
        MulticastMode,
        MultipleOrganizations,
        Organization,
        PosData,
        Redundancy,
        RightBar_EventsActions,
        SC,
        SecurityTreeLicense,
        VideoContentAnalytics,
        VirtualDetectors,
    }

    /// <summary>
    /// One bit per relation, so one link can carry several at once, e.g. Parent | Reference = 5.
    /// </summary>
    [Flags]
    public enum RelationTypes
    {
        None = 0,
        Parent = 1,
        Dependency = 2,
        Reference = 4,
    }

    public enum RequestOperationType
    {
        None = 0,
        New = 1,
        /// <summary>
        /// Create is an alias of New, and Edit and Modify are aliases of Update; only 1 to 3 are
        /// distinct operations.
        /// </summary>
        Create = New,
        Update = 2,
        Edit = Update,
        Modify = Update,
        Delete = 3,
    }

    /// <summary>
    /// Administration rights; a user holds a set of them through its groups.
    /// </summary>
    public enum AdminPermissions
    {
        /// <summary>
        /// Plain sequential numbers without [Flags]: 0 to 5 cannot be or-ed into a set, so a set of
        /// rights has to be kept as a collection of values. Management, being 0, is also what an
        /// unset field holds.
        /// </summary>
        Management = 0,
        UserCreation = 1,
        RuleConfigurationManagement = 2,
        DeviceManagement = 3,
        ChannelAndCameraManagement = 4,
        Channels = 5,
    }

    /// <summary>
    /// One bit per right: View | Playback = 9, and Administer (4) is a bit of its own that does not
    /// include the lower ones.
    /// </summary>
    [Flags]
    public enum UserPermissions
    {
        None = 0,
        View = 1,
        Control = 2,
        Administer = 4,
        Playback = 8,
        Export = 16,
    }

    public enum LicenseTypes
    {
        None = 0,
        Standard = 1,
        Professional = 2,
        Enterprise = 3,
    }

    [Flags]
    public enum LicenseFeatures
    {
        None = 0,
        Tasks = 1,
    }

    public enum ModelLicenses
    {
        None = 0,
        IPCameras = 1,
    }

    /// <summary>
    /// Backed by long so bits above 31 are available; the members use bits 0 to 22, with
    /// IsNetworkDevice a second name for bit 0. Example: Ip | HostPort = 6.
    /// </summary>
    [Flags]
    public enum DeviceModelCapabilities : long
    {
        None = 0,
        NetworkDevice = 1L << 0,
        IsNetworkDevice = NetworkDevice,
        Ip = 1L << 1,
        HostPort = 1L << 2,
        Url = 1L << 3,
        Wireless = 1L << 4,
        SupportsNetworkConnection = 1L << 5,
        UnregisteredDevice = 1L << 6,
        ServerAttachedDevice = 1L << 7,
        OEMDevice = 1L << 8,
        ExcludedFromWizard = 1L << 9,
        DoNotAdd = 1L << 10,
        DiagnosticDevice = 1L << 11,
        DeviceReplication = 1L << 12,
        Replication = 1L << 13,
        UseEdgeRecording = 1L << 14,
        SupportsEdgeStreaming = 1L << 15,
        Substreams = 1L << 16,
        MultipleSensors = 1L << 17,
        IObox = 1L << 18,
        FlyCameraDevice = 1L << 19,
        FileSystem = 1L << 20,
        DeviceRecording = 1L << 21,
        AnalyticsOnly = 1L << 22,
    }
}
