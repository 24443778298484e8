/*
 * Forwards the lookups of data types and swap types for a register size to ModbusRegisterTypes, so
 * this partial class keeps no lists of its own.
 */
using System.Collections.Generic;
using Garvanex.Shell.Views.DetailViews.Event;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    public partial class ModbusClientActionDetailViewModel
    {
        private static IEnumerable<Modbus.Managed.ValueType> GetDataTypes(int size) => ModbusRegisterTypes.GetDataTypes(size);

        private static IEnumerable<Modbus.Managed.SwapType> GetSwapTypes(int size) => ModbusRegisterTypes.GetSwapTypes(size);
    }
}
