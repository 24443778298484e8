using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CentralServer
{
    public enum ActionTypes
    {
        None = 0,
        AccessControl,
        ActivateRecordingProfile,
        ActivateSubstreamRecordingProfile,
        BolidOrionAction,
        ControlDigitalOutput,
        CreateBookmark,
        HighlightOnMap,
        ManageAccessControlDoor,
        ModbusClient,
        OpcClient,
        PopupObject,
        RecorderPTZPresetAction,
        WriteToAuditLog,
        WriteToApplicationLog,
        SendMail,
        SendMailAndSnapshot,
        SendSms,
        RunProgram,
        ActivatePtzTour,
        SendHttpRequest,
        SnmpTrap,
        SendEventToClient,
        ExternalService,
        ExportSnapshot,
        StartAudioOutput,
        StopAudioOutput,
        Channel,
        MqttClient,
        ManageAccessControlPartition,
        ManageAccessControlZone,
        ManageAccessControlOutput,
    }

    public enum EventTypes
    {
        None = 0,
        Scheduled,
        ModbusClientEvent,
        OpcClient,
        VcaRuleTriggered,
        DigitalInput,
        DeviceChannel,
        ExternalService,
        ChannelCondition,
        CounterCondition,
        BolidOrionCamera,
        BolidOrion,
        AccessControlDoor,
        AccessControlSecurityZone,
        AccessControlSecurityPartition,
        AccessControlSecurityOutput,
        AccessControl,
        External,
        VideoWall,
        DataSource,
        RecordingServerConnection,
        VariableCondition,
        TagsMatched,
        MqttClient,
        SmsMessageReceived,
        BookmarkEscalationRule,
    }

    /// <summary>
    /// An object that keeps settings of its own kind (the parameters of an action or an event, the
    /// settings of a report) as one encoded value; see <see cref="ParameterHelper"/>.
    /// </summary>
    public interface IParameterData
    {
        string ParameterData { get; set; }
    }

    /// <summary>
    /// Writes parameter objects into <see cref="IParameterData.ParameterData"/> as JSON and reads
    /// them back; an object without parameters reads as a new, empty parameter object.
    /// </summary>
    public static class ParameterHelper
    {
        public static void Encode<T>(this T data, IParameterData target) where T : class
        {
            target.ParameterData = data == null ? null : JsonConvert.SerializeObject(data);
        }

        public static T Decode<T>(IParameterData source) where T : class, new()
        {
            if (string.IsNullOrEmpty(source?.ParameterData))
                return new T();
            return JsonConvert.DeserializeObject<T>(source.ParameterData) ?? new T();
        }

        public static PTZPresetData DecodeAsPTZPresetData(this Action action) => Decode<PTZPresetData>(action);

        public static AccessControlDoorActionData DecodeAsAccessControlDoorActionData(this Action action) => Decode<AccessControlDoorActionData>(action);

        public static AccessControlSystemActionData DecodeAsAccessControlSystemActionData(this Action action) => Decode<AccessControlSystemActionData>(action);

        public static DigitalOutputData DecodeAsDigitalOutputData(this Action action) => Decode<DigitalOutputData>(action);

        public static BolidOrionData DecodeAsBolidOrionData(this Action action) => Decode<BolidOrionData>(action);

        public static OpcClientActionData DecodeAsOpcClientActionData(this Action action) => Decode<OpcClientActionData>(action);

        public static AuditLogAction DecodeAsAuditLogAction(this Action action) => Decode<AuditLogAction>(action);

        public static PopupObjectData DecodeAsPopupObjectData(this Action action) => Decode<PopupObjectData>(action);

        public static CreateBookmarkData DecodeAsCreateBookmarkData(this Action action) => Decode<CreateBookmarkData>(action);

        public static ModbusClientAction DecodeAsModbusClientAction(this Action action) => Decode<ModbusClientAction>(action);

        public static ModbusClientEvent DecodeAsModbusClientEvent(this Event @event) => Decode<ModbusClientEvent>(@event);

        public static ExternalServiceEventData DecodeAsExternalServiceEventData(this Event @event) => Decode<ExternalServiceEventData>(@event);

        public static ScheduledEventData DecodeAsScheduledEventData(this Event @event) => Decode<ScheduledEventData>(@event);

        public static ConditionData DecodeAsConditionData(this Event @event) => Decode<ConditionData>(@event);

        public static VcaRuleData DecodeAsVcaRuleData(this Event @event) => Decode<VcaRuleData>(@event);

        public static CounterReportConfig DecodeAsCounterReportConfig(this ReportConfig reportConfig) => Decode<CounterReportConfig>(reportConfig);
    }

    /// <summary>
    /// Value types of OPC variables. The event and action pages name the same types under two
    /// sets of names: a raw value is of no known type, an Int8 holds a bit (-1, 0 or 1), and a
    /// Double is a floating-point value.
    /// </summary>
    public enum VariableValueTypes
    {
        Unknown = 0,
        Bit,
        Integer,
        Float,
        String,

        Raw = Unknown,
        Int8 = Bit,
        Int = Integer,
        Double = Float,
    }

    [Serializable]
    public class PTZPresetData
    {
        public string Preset { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;

        public int Priority { get; set; }
    }

    [Serializable]
    public class AccessControlDoorActionData
    {
        public int Code { get; set; }
    }

    [Serializable]
    public class AccessControlSystemActionData
    {
        /// <summary>
        /// Id of the action of the access control system (see AdminSession.GetAccessControlActions).
        /// </summary>
        public string ActionToken { get; set; }
    }

    [Serializable]
    public class DigitalOutputData
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string ModeId { get; set; }

        public string ModeTitle { get; set; }
    }

    [Serializable]
    public class BolidOrionData
    {
        public int Code { get; set; }
    }

    /// <summary>
    /// Writes a value into an OPC variable.
    /// </summary>
    [Serializable]
    public class OpcClientActionData
    {
        public enum ActionOperators
        {
            Set = 0,
        }

        public string VariableName { get; set; }

        public VariableValueTypes ValueType { get; set; }

        public double DoubleValue { get; set; }

        public int IntValue { get; set; }

        public string StringValue { get; set; }
    }

    [Serializable]
    public class AuditLogAction
    {
        /// <summary>
        /// Text of the audit entry, with placeholders for the event's values.
        /// </summary>
        public string TextTemplate { get; set; }

        public bool IsCritical { get; set; }
    }

    [Serializable]
    public class PopupObjectData
    {
        public int ScreenId { get; set; }

        /// <summary>
        /// Zero-based viewport of the screen.
        /// </summary>
        public int ViewPortId { get; set; }
    }

    [Flags]
    public enum BookmarkCreationRequestFlags
    {
        None = 0,
        RequestDescription = 1,
        Alert = 2,
    }

    [Serializable]
    public class CreateBookmarkData
    {
        /// <summary>
        /// The longest time, in seconds, a bookmark waits for the operator's description.
        /// </summary>
        public const int MaximalTimeout = 3600;

        public string Title { get; set; }

        public string Description { get; set; }

        public Severity Severity { get; set; }

        public BookmarkCreationRequestFlags Flags { get; set; }

        public int RequestTimeoutSeconds { get; set; }

        /// <summary>
        /// Where the bookmark starts, relative to the event.
        /// </summary>
        public TimeSpan TimeOffset { get; set; }
    }

    /// <summary>
    /// When a scheduled event fires: at the listed times of the week, or every
    /// <see cref="RepeatTimeSec"/> seconds when that is above 0.
    /// </summary>
    [Serializable]
    public class ScheduledEventData
    {
        /// <summary>
        /// Seconds since the start of the week.
        /// </summary>
        public List<int> Times { get; set; } = new List<int>();

        public int RepeatTimeSec { get; set; }
    }

    /// <summary>
    /// Fires when an OPC variable meets a condition.
    /// </summary>
    [Serializable]
    public class ConditionData
    {
        public enum ConditionOperators
        {
            None = 0,
            Equal,
            NotEqual,
            GreaterThan,
            GreaterOrEqual,
            LessThan,
            LessOrEqual,
            Contains,
            Matches,
            InsideRange,
            OutsideRange,
            AllBitsSet,
            AnyBitsSet,
        }

        public string VariableName { get; set; }

        public ConditionOperators Operator { get; set; }

        public VariableValueTypes ValueType { get; set; }

        public double DoubleValue { get; set; }

        public double DoubleValue2 { get; set; }

        public int IntValue { get; set; }

        public int IntValue2 { get; set; }

        public string StringValue { get; set; }
    }

    /// <summary>
    /// The video analytics rule whose trigger the event is.
    /// </summary>
    [Serializable]
    public class VcaRuleData
    {
        public string Id { get; set; }

        public string Title { get; set; }
    }

    public enum ReportChartTypes
    {
        Plot = 0,
        Histogram = 1,
        GroupedPie = 2,
    }

    public enum ReportGroupingIntervals
    {
        Minute = 0,
        Hour = 1,
        Day = 2,
        Week = 3,
        Month = 4,
        Counters = 5,
    }

    public enum ReportPieGroupTypes
    {
        ByPeriod = 0,
        ByCounters = 1,
    }

    public enum ReportValueTypes
    {
        Sum = 0,
        Average = 1,
        Maximum = 2,
        Minimum = 3,
    }

    public enum ReportOutputFileType
    {
        Pdf = 0,
        Csv = 1,
    }

    public enum ReportDateRanges
    {
        Day = 0,
        Week = 1,
        Month = 2,
        Year = 3,
    }

    /// <summary>
    /// Settings of a counter report.
    /// </summary>
    [Serializable]
    public class CounterReportConfig
    {
        [Serializable]
        public class Counter
        {
            public int ChannelId { get; set; }

            public int DeviceCounterId { get; set; }

            public string Name { get; set; }
        }

        public ReportChartTypes ChartType { get; set; }

        public ReportValueTypes ValueType { get; set; }

        public ReportGroupingIntervals GroupingInterval { get; set; }

        public ReportPieGroupTypes PieGroupType { get; set; }

        public TimeSpan FilterFromTime { get; set; }

        public TimeSpan FilterToTime { get; set; }

        public HashSet<DayOfWeek> FilterWeekDays { get; set; } = new HashSet<DayOfWeek>();

        public bool SumCounters { get; set; }

        public ReportOutputFileType FileType { get; set; }

        public bool ShowLabels { get; set; }

        public List<Counter> Counters { get; set; } = new List<Counter>();
    }
}

namespace CentralServer
{
    /// <summary>
    /// What a door action does (AccessControlDoorActionData.Code).
    /// </summary>
    public enum AccessControlDoorActionCodes
    {
        None = 0,
        Open = 1,
        Close = 2,
        Lock = 3,
        Unlock = 4,
    }

    /// <summary>
    /// What an action on a camera zone of a Bolid Orion system does (BolidOrionData.Code).
    /// </summary>
    public enum OrionCameraActionCodes
    {
        Arm = 0,
        Disarm = 1,
        ResetAlarm = 2,
        FireExtinguish = 3,
    }
}
