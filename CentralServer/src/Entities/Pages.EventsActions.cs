using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CentralServer
{
    /// <summary>
    /// The Modbus tables a value is read from or written to. The action and event pages name the
    /// same tables under two sets of names.
    /// </summary>
    public enum ModbusDataModel
    {
        ModbusCoilState = 0,
        ModbusDiscreteInputState,
        ModbusHoldingRegister,
        ModbusInputRegister,

        Coil = ModbusCoilState,
        Holding = ModbusHoldingRegister,
        Input = ModbusInputRegister,
    }

    /// <summary>
    /// Writes a value into a coil or holding register of the Modbus device that is the action's
    /// target. <see cref="Size"/> counts 16-bit registers; <see cref="Value"/> holds the value's bits.
    /// </summary>
    [Serializable]
    public class ModbusClientAction
    {
        public uint Address { get; set; }

        public ulong Value { get; set; }

        public ModbusDataModel DataModel { get; set; }

        public uint Size { get; set; }

        public Modbus.Managed.ValueType Type { get; set; }

        public Modbus.Managed.SwapType Swap { get; set; }
    }

    /// <summary>
    /// Fires when a value read from the Modbus device that is the event's source meets a condition.
    /// </summary>
    [Serializable]
    public class ModbusClientEvent
    {
        public enum ConditionOperators
        {
            None = 0,
            Equal,
            NotEqual,
            Less,
            LessOrEqual,
            Greater,
            GreaterOrEqual,
            IsInRange,
            IsNotInRange,
            IsBitMaskSet,
            IsBitMaskNotSet,
        }

        public uint Address { get; set; }

        public ModbusDataModel DataModel { get; set; }

        public uint Size { get; set; }

        public Modbus.Managed.ValueType Type { get; set; }

        public Modbus.Managed.SwapType Swap { get; set; }

        public ConditionOperators Operator { get; set; }

        public ulong Value { get; set; }

        /// <summary>
        /// The end of a range.
        /// </summary>
        public ulong Value2 { get; set; }
    }

    /// <summary>
    /// The event of an external service that an event stands for; the service is the event's
    /// resource parameter.
    /// </summary>
    [Serializable]
    public class ExternalServiceEventData
    {
        public string EventId { get; set; }

        public string EventTitle { get; set; }
    }

    [Flags]
    public enum OpcItemAccessRightsFlags
    {
        None = 0,
        Read = 1,
        Write = 2,
    }

    /// <summary>
    /// One node of an OPC server's namespace: a branch (with children) or a variable.
    /// </summary>
    [Serializable]
    public class OpcItemInfo
    {
        public string ItemId { get; set; }

        public string Name { get; set; }

        public bool HasChildren { get; set; }

        /// <summary>
        /// The variant type of the variable's value.
        /// </summary>
        public VarEnum DataType { get; set; }

        public OpcItemAccessRightsFlags AccessRights { get; set; }
    }

    /// <summary>
    /// One screen of a video wall.
    /// </summary>
    [Serializable]
    public class VideoWallScreen
    {
        /// <summary>
        /// Zero-based index of the screen on the wall.
        /// </summary>
        public int Id { get; set; }

        public string Title { get; set; }
    }

    public partial class VideoWall
    {
        public List<VideoWallScreen> Screens { get; set; } = new List<VideoWallScreen>();

        public IEnumerable<VideoWallScreen> GetScreens()
        {
            return Screens ?? new List<VideoWallScreen>();
        }
    }

    public partial class EventActionRule
    {
        /// <summary>
        /// The server whose rules these are.
        /// </summary>
        public int ServerId { get; set; }

        /// <summary>
        /// The resource the event comes from.
        /// </summary>
        public int SourceId { get; set; }

        public int EventId { get; set; }

        /// <summary>
        /// The resource the action works on.
        /// </summary>
        public int TargetId { get; set; }

        public int ActionId { get; set; }

        /// <summary>
        /// The action's resource parameter.
        /// </summary>
        public int ActionParameter { get; set; }
    }

    public partial class EventSchedule
    {
        /// <summary>
        /// The user calendar whose days the schedule also covers; 0 for none.
        /// </summary>
        public int UserCalendarId { get; set; }
    }

    public partial class ScheduledPermission
    {
        /// <summary>
        /// The verbs the recipient holds on the resource while the permission runs.
        /// </summary>
        public UserPermissions Permissions { get; set; }
    }
}
