/*
 * Lists the Modbus choices for the event page, all taken from ModbusRegisterTypes: the data types
 * and byte swaps allowed for a register size, and the condition operators for a data model
 * together with the current DataType.
 */
using System.Collections.Generic;
using CentralServer;
using SwapType = Modbus.Managed.SwapType;
using ValueType = Modbus.Managed.ValueType;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public partial class ModbusClientEventDetailViewModel
    {
        private static IEnumerable<ValueType> GetDataTypes(int size) => ModbusRegisterTypes.GetDataTypes(size);

        private static IEnumerable<SwapType> GetSwapTypes(int size) => ModbusRegisterTypes.GetSwapTypes(size);

        private IEnumerable<ModbusClientEvent.ConditionOperators> GetOperators(ModbusDataModel dataModel)
        {
            return ModbusRegisterTypes.GetOperators(IsRegisterDataModel(dataModel), IsFloatingPointType(DataType));
        }
    }
}
