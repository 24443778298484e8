using System.Runtime.InteropServices;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Opc
{
    /// <summary>
    /// Reads the properties of OPC variables.
    /// </summary>
    public static class OpcItemProperties
    {
        /// <summary>
        /// The value type the VMS keeps for a variable of the OPC variant type; an array or a type
        /// it cannot hold is of no known type.
        /// </summary>
        public static VariableValueTypes OpcTypeToVmsType(this VarEnum dataType)
        {
            switch (dataType)
            {
                case VarEnum.VT_BOOL:
                    return VariableValueTypes.Bit;
                case VarEnum.VT_I1:
                case VarEnum.VT_UI1:
                case VarEnum.VT_I2:
                case VarEnum.VT_UI2:
                case VarEnum.VT_I4:
                case VarEnum.VT_UI4:
                case VarEnum.VT_INT:
                case VarEnum.VT_UINT:
                    return VariableValueTypes.Integer;
                case VarEnum.VT_R4:
                case VarEnum.VT_R8:
                    return VariableValueTypes.Float;
                case VarEnum.VT_BSTR:
                    return VariableValueTypes.String;
                default:
                    return VariableValueTypes.Unknown;
            }
        }
    }
}
