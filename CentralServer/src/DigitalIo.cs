using System;
using System.Collections.Generic;
using System.Linq;
using VMSManagedDevices.Serialization;

namespace CentralServer
{
    /// <summary>
    /// Processing state of a bookmark.
    /// </summary>
    public enum BookmarkState
    {
        New = 0,
        InProgress = 1,
        Escalated = 2,
        Closed = 3,
    }

    /// <summary>
    /// A digital input of a channel's device.
    /// </summary>
    [Serializable]
    public class ChannelDigitalInput
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public bool IsEnabled { get; set; }
    }

    public static class DeviceDigitalState
    {
        public enum States
        {
            Unknown = 0,
            Inactive = 1,
            Active = 2,
        }
    }

    /// <summary>
    /// A digital output (relay) of a device and how it is driven.
    /// </summary>
    [Serializable]
    public class DeviceDigitalOutput
    {
        public enum Modes
        {
            /// <summary>Stays in the set state.</summary>
            Line = 0,
            /// <summary>Follows the state of its source.</summary>
            MainSource = 1,
            /// <summary>Returns to idle after the pulse time.</summary>
            Pulse = 2,
        }

        [Flags]
        public enum Capability
        {
            None = 0,
            Bistable = 1,
            Monostable = 2,
            /// <summary>The pulse time is one of <see cref="PulseTimeList"/>.</summary>
            PulseTime = 4,
            /// <summary>The pulse time lies between the least and the greatest of <see cref="PulseTimeList"/>.</summary>
            PulseTimeInRange = 8,
        }

        public enum IdleStates
        {
            Open = 0,
            Closed = 1,
        }

        public string Id { get; set; }

        public string InternalId { get; set; }

        public string Title { get; set; }

        public bool IsEnabled { get; set; }

        public Capability Capabilities { get; set; }

        public Modes Mode { get; set; }

        /// <summary>
        /// Pulse time in milliseconds.
        /// </summary>
        public int PulseTime { get; set; }

        /// <summary>
        /// Pulse time in seconds.
        /// </summary>
        public float PulseTimeFloat { get; set; }

        public List<float> PulseTimeList { get; set; } = new List<float>();

        public IdleStates IdleState { get; set; }
    }

    /// <summary>
    /// An output an action can switch, with the modes it can be switched in.
    /// </summary>
    [Serializable]
    public class DigitalOutputDef
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public List<DigitalOutputMode> Modes { get; set; } = new List<DigitalOutputMode>();

        public override string ToString() => Title ?? Id;
    }

    [Serializable]
    public class DigitalOutputMode
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public override string ToString() => Title ?? Id;
    }

    public static class DigitalIoExtensions
    {
        /// <summary>
        /// Key of the device's outputs in its configuration (see ConfigSerializer).
        /// </summary>
        public const string DigitalOutputsKey = "Device_DigitalOutputs";

        /// <summary>
        /// The digital outputs kept in the device's configuration; none when it keeps none.
        /// </summary>
        public static List<DeviceDigitalOutput> GetDigitalOutputs(this Device device)
        {
            return ConfigSerializer.Default.GetElement<List<DeviceDigitalOutput>>(device?.Configuration, DigitalOutputsKey)
                ?? new List<DeviceDigitalOutput>();
        }
    }
}
