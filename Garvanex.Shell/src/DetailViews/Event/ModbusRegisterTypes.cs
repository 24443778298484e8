using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Modbus.Managed;
using ValueType = Modbus.Managed.ValueType;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// What a Modbus value of a given byte size (2, 4 or 8, that is 1, 2 or 4 registers) can be
    /// read as, shared by the Modbus action and event pages.
    /// </summary>
    public static class ModbusRegisterTypes
    {
        public static IEnumerable<ValueType> GetDataTypes(int byteSize)
        {
            switch (byteSize)
            {
                case 4:
                    return new[] { ValueType.Int32, ValueType.UInt32, ValueType.Float };
                case 8:
                    return new[] { ValueType.Int64, ValueType.UInt64, ValueType.Double };
                default:
                    return new[] { ValueType.Int16, ValueType.UInt16 };
            }
        }

        /// <summary>
        /// A single register can only swap its bytes; longer values can swap their registers too.
        /// </summary>
        public static IEnumerable<SwapType> GetSwapTypes(int byteSize)
        {
            return byteSize == 2
                ? new[] { SwapType.None, SwapType.SwapBytes }
                : new[] { SwapType.None, SwapType.SwapBytes, SwapType.SwapWords, SwapType.SwapBytesAndWords };
        }

        /// <summary>
        /// A coil or discrete input is compared with 0 or 1; a register with any condition, but a
        /// floating-point value has no bits to test.
        /// </summary>
        public static IEnumerable<ModbusClientEvent.ConditionOperators> GetOperators(bool isRegister, bool isFloatingPoint)
        {
            if (!isRegister)
                return new[] { ModbusClientEvent.ConditionOperators.Equal, ModbusClientEvent.ConditionOperators.NotEqual };
            return System.Enum.GetValues(typeof(ModbusClientEvent.ConditionOperators)).Cast<ModbusClientEvent.ConditionOperators>()
                .Where(x => x != ModbusClientEvent.ConditionOperators.None)
                .Where(x => !isFloatingPoint || x != ModbusClientEvent.ConditionOperators.IsBitMaskSet && x != ModbusClientEvent.ConditionOperators.IsBitMaskNotSet);
        }
    }
}
