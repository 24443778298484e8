/*
 * Lists every page kind a detail view can show as one flat enum with implicit values. None is 0
 * and each later member is one more than the one before, so a member's position is its number. The
 * #region blocks group action pages (UnknownAction 8 to DefaultAction 40), event pages
 * (UnknownEvent 41 to DefaultEvent 67), and user, server, device and channel pages, but regions
 * have no effect on numbering. The last member, ChannelDataSourceConfiguration, is 149.
 */
using System.ComponentModel.DataAnnotations;
using CentralServer;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;


namespace Garvanex.Shell.Views.DetailViews
{
    public enum PageViewType
    {
        /// <summary>
        /// None is 0, so an uninitialised PageViewType field or property, such as a fresh
        /// ActiveViewType backing field, reads as None.
        /// </summary>
        None,
        Details,

        //Counter
        ZoneCounterDetails,

        //Variable
        VariableChannelDetails,
        VariableDataSourceDetails,

        //Notification configuration
        SmsAuthNotificationDetails,

        //OAuth2Configuration
        OAuth2KnownDetails,
        OAuth2OktaDetails,

        #region Action View Types

        /// <summary>
        /// The action block runs from 8 here to DefaultAction at 40, with 33 members. Adding a
        /// member anywhere in it renumbers every later member; for example, UnknownEvent would move
        /// from 41 to 42.
        /// </summary>
        UnknownAction,
        WriteToApplicationLogAction,
        WriteToAuditLogAction,
        ActivateRecordingProfileAction,
        ActivateSubstreamRecordingProfileAction,
        SendMailAction,
        SendMailAndSnapshotAction, //Backwards compatibility, when types were split
        SendSmsAction,
        RunProgramAction,
        ActivatePtzPresetAction,
        ActivatePtzTourAction,
        ControlDigitalOutputAction,
        PopupObjectAction,
        HighlightOnMapAction,
        SendHttpRequestAction,
        SnmpTrapAction,
        CreateBookmarkAction,
        SendEventToClientAction,
        ExternalServiceAction,
        ExportSnapshotAction,
        StartAudioOutputAction,
        StopAudioOutputAction,
        BolidOrionAction,
        ManageAccessControlDoorAction,
        OpcClientAction,
        ChannelAction,
        MqttClientAction,
        ModbusClientAction,
        AccessControlAction,
        ManageAccessControlPartitionAction,
        ManageAccessControlZoneAction,
        ManageAccessControlOutputAction,
        DefaultAction,

        #endregion

        #region Event View Types

        /// <summary>
        /// The event block holds 27 members, from 41 to DefaultEvent at 67, and the doc-commented
        /// pages that follow start at 68.
        /// </summary>
        UnknownEvent,
        DigitalInputEvent,
        VcaEvent,
        ExternalServiceEvent,
        ScheduledEvent,
        ChannelConditionEvent,
        CounterConditionEvent,
        BolidOrionCameraEvent,
        BolidOrionEvent,
        AccessControlDoorEvent,
        AccessControlSecurityZoneEvent,
        AccessControlSecurityPartitionEvent,
        AccessControlSecurityOutputEvent,
        AccessControlEvent,
        OpcClientEvent,
        ExternalEvent,
        VideoWallEvent,
        DataSourceEvent,
        RecordingServerConnectionEvent,
        VariableConditionEvent,
        TagsMatchedEvent,
        MqttClientEvent,
        SmsMessageReceivedEvent,
        DeviceChannelEvent,
        ModbusClientEvent,
        BookmarkEscalationRuleEvent,
        DefaultEvent,

        #endregion

        /// <summary>
        /// The camio details.
        /// </summary>
        CamioDetails,

        /// <summary>
        /// The access drarodex details
        /// </summary>
        DraroDexDetails,

        /// <summary>
        /// The resource folders
        /// </summary>
        ResourceFolders,

        /// <summary>
        /// The access DraroDex events
        /// </summary>
        DraroDexEvents,

        /// <summary>
        /// The camio cameras
        /// </summary>
        CamioCameras,

        /// <summary>
        /// The camio events
        /// </summary>
        CamioEvents,

        /// <summary>
        /// The access control definitions
        /// </summary>
        AccessControlDefinitions,

        /// <summary>
        /// The access control items
        /// </summary>
        AccessControlItems,

        /// <summary>
        /// The Control Panel items
        /// </summary>
        ControlPanelItems,

        /// <summary>
        /// The Control Panel items (on the Page Control page)
        /// </summary>
        ControlPanelItems2,

        /// <summary>
        /// The tags
        /// </summary>
        Tags,

        /// <summary>
        /// The subjects
        /// </summary>
        Subjects,

        /// <summary>
        /// The ONVIF channels
        /// </summary>
        OnvifChannels,

        /// <summary>
        /// The members
        /// </summary>
        Members,

        /// <summary>
        /// The read only members
        /// </summary>
        ReadonlyMembers,

        /// <summary>
        /// The membership
        /// </summary>
        Membership,



        #region  User Details View Types

        /// <summary>
        /// RequiredPermission(AdminPermissions.Management) sits on these four user pages only,
        /// UserResources 84 through TimeBasedAccess 87; no other member of this enum carries an
        /// attribute.
        /// </summary>
        [RequiredPermission(AdminPermissions.Management)]
        UserResources,
        [RequiredPermission(AdminPermissions.Management)]
        ResourceUsers,
        [RequiredPermission(AdminPermissions.Management)]
        AdministrationProfile,
        [RequiredPermission(AdminPermissions.Management)]
        TimeBasedAccess, 

        #endregion

        #region Server Detail View Types

        /// <summary>
        /// Server pages run from ServerConnection at 88 to PushNotifications at 103.
        /// </summary>
        ServerConnection,
        Failover,
        Watchdog,
        Storage,
        SecurityPolicy,
        AuthenticationPolicy,
        OAuth2,
        AuditPolicy,
        ExternalAudit,
        SyslogServer,
        ExternalDatabases,
        BookmarkPolicy,
        AccessControlConfiguration,
        SystemPolicy,
        NtpServer,
        PushNotifications,

        #endregion

        #region Video Sharing Service Detail View Types

        /// <summary>
        /// The single video sharing member is 104, between the server and device blocks.
        /// </summary>
        VideoSharingServiceConfiguration,

        #endregion

        #region Device Detail View Types

        /// <summary>
        /// The device network connection detail view
        /// </summary>
        DeviceNetwork,

        /// <summary>
        /// Device pages run from DeviceNetwork at 105 to 110.
        /// </summary>
        DeviceUriBased,
        DeviceChannels,
        DeviceOnvif,
        DeviceMobotixVaxAlprOnvifPlugin,
        DevicePanasonicAiRelayMapping,


        #endregion

        #region Channel Detail View Types

        /// <summary>
        /// Channel pages span 111 to ChannelEventsConfiguration at 128, and MotionDetector is 117.
        /// </summary>
        ChannelReplicationConfiguration,
        FileBasedReplicationConfiguration,
        ChannelVideFileConfiguration,

        ChannelRtspDeviceConfiguration,
        ChannelWebPageConfiguration,
        ChannelVncPageConfiguration,

        /// <summary>
        /// The channel motion detector configuration view.
        /// </summary>
        MotionDetector,

        /// <summary>
        /// The channel VCA configuration view.
        /// </summary>
        ChannelVcaConfiguration,
        ChannelAudio,
        ChannelInputs,
        ChannelOutputs,
        ChannelConfiguration,
        VideoOverlays,
        DewarpConfiguration,
        VideoConfiguration,
        ChannelRtspConfiguration,
        ChannelEdgeConfiguration,
        ChannelEventsConfiguration, 

        #endregion

        /// <summary>
        /// RecordingScheduleDays is 129 and lies outside any region; the map and filter members
        /// below take 130 to 139.
        /// </summary>
        RecordingScheduleDays,

        MapMarking,
        GeoMapMarking,
        FilterSetPeriod,
        FilterSelectEvents,
        FilterSelectResources,
        ExternalServiceEventsAndActions,
        CounterFilter,
        ExternalServicesTargets,
        ExternalServicesFilter,
        AuditEventFilter,

        #region Time Series Database Views

        /// <summary>
        /// The time series database pages are 140 to 142.
        /// </summary>
        TimeSeriesDatabaseConfiguration,
        TimeSeriesDatabaseTempConfiguration,
        DataSourceProfileConfiguration,

        #endregion

        /// <summary>
        /// The remaining members continue to ChannelDataSourceConfiguration at 149. Appending after
        /// it is the only place where a new member leaves every existing number unchanged.
        /// </summary>
        RelatedResources,
        FolderResources,

        /// <summary>
        /// The accessible folders page.
        /// </summary>
        AccessibleFolders,
        AccessControlGallaherActions,
        FolderLinkedResources,
        TemporaryPermissions,
        ChannelDataSourceConfiguration,
    }
}
