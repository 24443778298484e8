// Stand-in for the Modbus.Managed wrapper: the value types a Modbus register holds and the byte
// orders it can be read in. The client's action and event pages name the types under two sets of
// names (Int16 and ModbusInt16, ...); both stand for the same values.
namespace Modbus.Managed
{
    /// <summary>
    /// What one or more 16-bit registers hold; <see cref="Bool"/> is a coil or discrete input.
    /// </summary>
    public enum ValueType
    {
        Bool = 0,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Float,
        Int64,
        UInt64,
        Double,

        ModbusInt16 = Int16,
        ModbusUInt16 = UInt16,
        ModbusInt32 = Int32,
        ModbusUInt32 = UInt32,
        ModbusSingle = Float,
        ModbusInt64 = Int64,
        ModbusUInt64 = UInt64,
        ModbusDouble = Double,
    }

    /// <summary>
    /// The order in which the bytes of a register and the registers of a value are read.
    /// </summary>
    public enum SwapType
    {
        None = 0,
        SwapBytes,
        SwapWords,
        SwapBytesAndWords,
    }
}
