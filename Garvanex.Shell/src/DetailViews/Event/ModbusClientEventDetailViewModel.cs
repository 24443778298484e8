/*
 * Backs an editor for an event that watches one Modbus item: the data model, address, byte size,
 * value type, swap order and a comparison operator with one or two parameter values. Changing the
 * data model, size or value type runs RefreshDependentState, which narrows the size, value type,
 * swap and operator lists and snaps each current choice back into its list. Changing the operator
 * decides which parameter fields are visible and how they are captioned. Load decodes the stored
 * event into these properties, with the value type set before the parameters so their stored bit
 * patterns are shown in the right type. Save reverses the process and encodes the event.
 */
using System;
using Garvanex.Data.Localization;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using SwapType = Modbus.Managed.SwapType;
using ValueType = Modbus.Managed.ValueType;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public partial class ModbusClientEventDetailViewModel : EventDetailViewModel
    {
        private int _address;
        private ModbusDataModel _dataModel;
        private ValueType _dataType;
        private ModbusClientEvent.ConditionOperators _operator;
        private int _size;
        private SwapType _swap;
        /// <summary>
        /// Set while RefreshDependentState runs, so that its own writes to Size and DataType do not
        /// start a second refresh from inside their setters.
        /// </summary>
        private bool _updatingDependentState;

        public ModbusClientEventDetailViewModel()
            : base(EventTypes.ModbusClientEvent, Infrastructure.Validation.UseOption.Mandatory)
        {
            // Starts outside the four listed models, so the first real DataModel assignment in
            // Load differs from the stored value and triggers the dependent refresh.
            _dataModel = (ModbusDataModel)(-1);

            DataModels = new BindingList<ModbusDataModel>
            {
                ModbusDataModel.ModbusCoilState, 
                ModbusDataModel.ModbusDiscreteInputState,
                ModbusDataModel.ModbusHoldingRegister,
                ModbusDataModel.ModbusInputRegister
            };
            // Sizes are in bytes, one, two or four registers of two bytes each; the stored event
            // counts registers instead, and GetByteSize and GetRegisterSize convert between the
            // two.
            Sizes = new BindingList<int> { 2, 4, 8 };
            SwapTypes = new BindingList<SwapType>();
            DataTypes = new BindingList<ValueType>();
            Operators = new BindingList<ModbusClientEvent.ConditionOperators>();

            Parameter1 = new BaseProperty();
            Parameter2 = new BaseProperty();
            RegisterSubModel(() => Parameter1);
            RegisterSubModel(() => Parameter2);

            // Address must fit a 16-bit Modbus address, from 0 up to ushort.MaxValue.
            AddValidationRule(() => Address,
                              () => this,
                              x => x.Address.IsInRange(0, ushort.MaxValue),
                              x => string.Format(Resources.GenericValidation_FieldOutOfRange_ErrorFormat),
                              ValidationSeverity.Error);

            // format1 and value1 are captured by the lambdas below, so each run of Parameter1's
            // rule leaves its message and parsed value here for the message lambda and for the
            // range-order rule on Parameter2.
            string format1 = null;
            IComparable value1 = null;
            Parameter1.AddValidationRule(() => Parameter1.Value,
                              () => this,
                              x => ValidateParameter(Parameter1, out format1, out value1),
                              x => string.Format(format1),
                              ValidationSeverity.Error);

            string format2 = null;
            IComparable value2 = null;
            Parameter2.AddValidationRule(() => Parameter2.Value,
                              () => this,
                              x => ValidateParameter(Parameter2, out format2, out value2),
                              x => string.Format(format2),
                              ValidationSeverity.Error);

            // The end of a range must be strictly greater than its start, compared in the selected
            // type; for start 10 and end 5, 5.CompareTo(10) is negative and the rule fails. It
            // reads the values last kept by the two parse rules, and passes when either is null,
            // which covers a hidden field or one that failed to parse.
            Parameter2.AddValidationRule(() => Parameter2.Value,
                              () => this,
                              x => value1 == null || value2 == null ||
                                  value2.CompareTo(value1) > 0,
                              x => string.Format(Resources.OpcClientEventDetailViewModel_Value_MustBeGreaterThanOther_Format,
                                           Parameter1.FieldNames[Resources.OpcClientEventDetailViewModel_Operator_Value]),
                              ValidationSeverity.Error);

            // The DataType, Size and Swap checks apply only to register models; for coils and
            // discrete inputs those lists are emptied and the rules pass.
            AddValidationRule(() => DataType,
                              () => this,
                              x => !IsValueTypeApplicable ||
                                  DataTypes.Contains(DataType),
                              x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat),
                              ValidationSeverity.Error);

            AddValidationRule(() => Size,
                              () => this,
                              x => !IsSizeApplicable ||
                                  Sizes.Contains(Size),
                              x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat),
                              ValidationSeverity.Error);

            AddValidationRule(() => Swap,
                              () => this,
                              x => !IsSwapApplicable ||
                                  SwapTypes.Contains(Swap),
                              x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat),
                              ValidationSeverity.Error);

            AddValidationRule(() => Operator,
                              () => this,
                              x => Operators.Contains(Operator),
                              x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat),
                              ValidationSeverity.Error);
        }

        public BindingList<ModbusDataModel> DataModels { get; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int Size
        {
            get
            {
                return _size;
            }
            set
            {
                // A real size change reruns the dependent refresh, which may rebuild the value
                // type and swap lists for the new size.
                if (SetField2(ref _size, value))
                {
                    if (!_updatingDependentState)
                    {
                        RefreshDependentState();
                    }
                }
            }
        }

        public BindingList<int> Sizes { get; }

        [NotifyPropertyChanged(false)]
        public bool IsSizeApplicable
        {
            get
            {
                return IsValueTypeApplicable;
            }
        }

        [NotifyPropertyChanged(false)]
        public bool IsValueTypeApplicable
        {
            get
            {
                return IsRegisterDataModel(DataModel);
            }
        }

        [NotifyPropertyChanged(false)]
        public bool IsSwapApplicable
        {
            get
            {
                return IsValueTypeApplicable;
            }
        }

        [TrackChanges(TrackChangesDetectionOptions.Changed)]
        public BaseProperty Parameter1 { get; }

        [TrackChanges(TrackChangesDetectionOptions.Changed)]
        public BaseProperty Parameter2 { get; }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public int Address
        {
            get
            {
                return _address;
            }
            set
            {
                SetField2(ref _address, value);
            }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public ModbusDataModel DataModel
        {
            get
            {
                return _dataModel;
            }
            set
            {
                // A new data model changes whether value type, size and swap apply and which
                // operators are offered, so all dependent lists are rebuilt.
                if (SetField(ref _dataModel, value))
                {
                    RefreshDependentState();
                }
            }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public ModbusClientEvent.ConditionOperators Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                // Only a real change adjusts the parameter fields; values outside the listed
                // operators throw, so the Operators list must only offer these cases.
                if (SetField(ref _operator, value))
                {
                    switch (_operator)
                    {
                        // With no operator no value is compared, so both fields are hidden, and
                        // ValidateParameter then passes them and Save stores them as 0.
                        case ModbusClientEvent.ConditionOperators.None:
                            Parameter1.IsVisible = false;
                            Parameter2.IsVisible = false;
                            break;
                        case ModbusClientEvent.ConditionOperators.Equal:
                        case ModbusClientEvent.ConditionOperators.NotEqual:
                        case ModbusClientEvent.ConditionOperators.Less:
                        case ModbusClientEvent.ConditionOperators.LessOrEqual:
                        case ModbusClientEvent.ConditionOperators.Greater:
                        case ModbusClientEvent.ConditionOperators.GreaterOrEqual:
                            Parameter1.IsVisible = true;
                            Parameter1.Caption = Resources.OpcClientEventDetailViewModel_Operator_Value;
                            Parameter1.Description = Resources.OpcClientEventDetailViewModel_Operator_Value;
                            Parameter2.IsVisible = false;
                            break;
                        // Range operators need a start and an end, which makes Parameter2 visible
                        // and brings the range-order rule into play.
                        case ModbusClientEvent.ConditionOperators.IsInRange:
                        case ModbusClientEvent.ConditionOperators.IsNotInRange:
                            Parameter1.IsVisible = true;
                            Parameter1.Caption = Resources.OpcClientEventDetailViewModel_Operator_Range_start;
                            Parameter1.Description = Resources.OpcClientEventDetailViewModel_Operator_Range_start_value;
                            Parameter2.IsVisible = true;
                            Parameter2.Caption = Resources.OpcClientEventDetailViewModel_Operator_Range_end;
                            Parameter2.Description = Resources.OpcClientEventDetailViewModel_Operator_Range_end_value;
                            break;
                        case ModbusClientEvent.ConditionOperators.IsBitMaskSet:
                        case ModbusClientEvent.ConditionOperators.IsBitMaskNotSet:
                            Parameter1.IsVisible = true;
                            Parameter1.Caption = Resources.OpcClientEventDetailViewModel_Operator_Bit_mask;
                            Parameter1.Description = Resources.OpcClientEventDetailViewModel_Operator_Bit_mask;
                            Parameter2.IsVisible = false;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    // Runs after visibility and captions are set, so the refreshed state sees the
                    // new layout.
                    UpdateState();
                }
            }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public SwapType Swap
        {
            get
            {
                return _swap;
            }
            set
            {
                SetField2(ref _swap, value);
            }
        }

        [NotifyPropertyChanged(false)]
        [TrackChanges]
        public ValueType DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                // Like Size, a real change refreshes dependent lists unless the refresh itself is
                // making the change.
                if (SetField(ref _dataType, value))
                {
                    if (!_updatingDependentState)
                    {
                        RefreshDependentState();
                    }
                }
            }
        }

        public BindingList<SwapType> SwapTypes { get; }
        public BindingList<ValueType> DataTypes { get; }
        public BindingList<ModbusClientEvent.ConditionOperators> Operators { get; }

        public override void Load(ICSObject resource, ObjectResult response)
        {
            var serverResource = (CentralServer.Event)resource;
            // An existing event of another type is left untouched; a new resource passes even when
            // its type differs and then starts from an empty ModbusClientEvent.
            if (!resource.IsNew() &&
                serverResource.EventType != MyEventType)
            {
                return;
            }

            base.Load(resource, response);

            var inputs = serverResource.EventType == MyEventType
                ? ParameterHelper.DecodeAsModbusClientEvent(serverResource)
                : new ModbusClientEvent();

            // The stored size counts registers and 0 is read as one register; for example a stored
            // 0 becomes 1 and then 2 bytes, and a stored 4 becomes 8 bytes.
            Size = GetByteSize((int)((inputs.Size == 0) ? 1 : inputs.Size));
            Address = (int)inputs.Address;
            // DataModel is assigned after Size and Address, and its refresh builds the value type
            // and swap lists that the next two lines check against.
            DataModel = inputs.DataModel;
            // A stored type that is not offered for this size falls back to the signed integer of
            // that size, for example ModbusInt32 for 4 bytes.
            DataType = GetSupportedDataType(inputs.Type, Size);
            Swap = GetSupportedSwap(inputs.Swap);

            // A stored operator that the current data model does not offer is replaced by the
            // first offered one, or the enum default when the list is empty.
            Operator = Operators.Contains(inputs.Operator)
                ? inputs.Operator
                : Operators.FirstOrDefault();

            // The stored values are raw bit patterns, so they are shown only after DataType is
            // set, and written with the invariant culture to match how they are parsed back.
            Parameter1.Value = Convert.ToString(ToDisplayValue(inputs.Value), CultureInfo.InvariantCulture);
            Parameter2.Value = Convert.ToString(ToDisplayValue(inputs.Value2), CultureInfo.InvariantCulture);

            // Called only once every field, including both parameter strings, has been assigned.
            ResetChanges();
            Update();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            base.Save(resource, request);

            var serverResource = (CentralServer.Event)resource;

            // For coils and discrete inputs size, type and swap are stored as 0, and a register
            // size goes back to a register count, for example 8 bytes to 4 registers. Hidden
            // parameters are stored as 0.
            var inputs = new ModbusClientEvent
            {
                Address = (uint)Address,
                DataModel = DataModel,
                Size = (uint)(IsValueTypeApplicable ? GetRegisterSize(Size) : 0),
                Type = IsValueTypeApplicable ? DataType : 0,
                Swap = IsSwapApplicable ? Swap : 0,
                Operator = Operator,
                Value = (Parameter1.IsVisible) ? ToStoredValue(Parameter1.Value) : 0,
                Value2 = (Parameter2.IsVisible) ? ToStoredValue(Parameter2.Value) : 0
            };

            ParameterHelper.Encode(inputs, serverResource);
        }

        protected override string GenerateTitle()
        {
            // With no source the title text is null, which string.Format renders as empty.
            var source = GetSource();
            var sourceText = source?.Title;
            var eventTypeText = MyEventType.GetDisplayName();
            return string.Format(Resources.DataSourceEventDetailViewModel_GenerateTitle_Format, sourceText, eventTypeText);
        }

        /// <summary>
        /// Returns true when the parameter is hidden, or when it parses for the current data model
        /// and type, and hands back its parsed value for the range-order rule; on failure it hands
        /// back a message format and a null value.
        /// </summary>
        private bool ValidateParameter(BaseProperty parameter, out string format, out IComparable value)
        {
            if (!parameter.IsVisible)
            {
                format = null;
                value = null;

                return true;
            }

            try
            {
                // Both a null value and an empty string fail with the same must-contain-value
                // message.
                if (parameter.Value == null)
                {
                    format = Resources.GenericValidation_FieldMustContainValue_ErrorFormat;
                    value = null;

                    return false;
                }

                var valueString = Convert.ToString(parameter.Value);
                if (string.IsNullOrEmpty(valueString))
                {
                    format = Resources.GenericValidation_FieldMustContainValue_ErrorFormat;
                    value = null;

                    return false;
                }

                switch (DataModel)
                {
                    // Coils and discrete inputs are single bits, so only 0 or 1 is accepted; for
                    // example "2" parses but fails with the out-of-range message.
                    case ModbusDataModel.ModbusCoilState:
                    case ModbusDataModel.ModbusDiscreteInputState:
                        var state = Convert.ToInt32(parameter.Value, CultureInfo.InvariantCulture);
                        value = state;
                        if (!state.IsInRange(0, 1))
                        {
                            format = Resources.GenericValidation_FieldOutOfRange_ErrorFormat;
                            value = null;

                            return false;
                        }
                        break;
                    case ModbusDataModel.ModbusHoldingRegister:
                    case ModbusDataModel.ModbusInputRegister:
                        // Register values are parsed in the selected type, so "70000" fails for
                        // ModbusUInt16 because the conversion overflows.
                        value = ToComparableValue(parameter.Value);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                format = null;

                return true;
            }
            catch
            {
            }

            format = Resources.OpcClientEventDetailViewModel_Value_cannot_be_parsed_to_selected_type_Format;
            value = null;

            return false;
        }

        private static bool IsRegisterDataModel(ModbusDataModel dataModel)
        {
            return dataModel == ModbusDataModel.ModbusHoldingRegister ||
                dataModel == ModbusDataModel.ModbusInputRegister;
        }

        private static bool IsFloatingPointType(ValueType dataType)
        {
            return dataType == ValueType.ModbusSingle ||
                dataType == ValueType.ModbusDouble;
        }

        /// <summary>
        /// Turns a stored register count into a byte size: 2 registers give 4 bytes, 4 give 8, and
        /// any other count, including 1, gives 2.
        /// </summary>
        private static int GetByteSize(int registerSize)
        {
            switch (registerSize)
            {
                case 2:
                    return 4;
                case 4:
                    return 8;
                default:
                    return 2;
            }
        }

        /// <summary>
        /// Inverse of GetByteSize: 4 bytes give 2 registers, 8 give 4, and any other size gives 1.
        /// </summary>
        private static int GetRegisterSize(int byteSize)
        {
            switch (byteSize)
            {
                case 4:
                    return 2;
                case 8:
                    return 4;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Snaps any size other than 4 or 8 to 2, so the result is always one of the three entries
        /// in Sizes.
        /// </summary>
        private static int GetSupportedSize(int size)
        {
            switch (size)
            {
                case 4:
                    return 4;
                case 8:
                    return 8;
                default:
                    return 2;
            }
        }

        private static ValueType GetDefaultDataType(int size)
        {
            var supportedSize = GetSupportedSize(size);

            // Since GetSupportedSize returns only 2, 4 or 8, the default branch is never reached.
            switch (supportedSize)
            {
                case 2:
                    return ValueType.ModbusInt16;
                case 4:
                    return ValueType.ModbusInt32;
                case 8:
                    return ValueType.ModbusInt64;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Keeps the requested type when the list built for the current size offers it, otherwise
        /// picks that size's default signed integer.
        /// </summary>
        private ValueType GetSupportedDataType(ValueType dataType, int size)
        {
            if (!DataTypes.Contains(dataType))
            {
                return GetDefaultDataType(size);
            }

            return dataType;
        }

        private SwapType GetSupportedSwap(SwapType swap)
        {
            // A swap not offered by the current list falls back to the enum value 0.
            if (!SwapTypes.Contains(swap))
            {
                return 0;
            }

            return swap;
        }

        private void RefreshDependentState()
        {
            _updatingDependentState = true;

            try
            {
                // Size is snapped first because the value type and swap lists are built from it,
                // and each current choice is then checked against its rebuilt list.
                if (IsValueTypeApplicable)
                {
                    Size = GetSupportedSize(Size);
                    DataTypes.Reset(GetDataTypes(Size));
                    DataType = GetSupportedDataType(DataType, Size);
                    SwapTypes.Reset(GetSwapTypes(Size));
                    Swap = GetSupportedSwap(Swap);
                }
                else
                {
                    // For bit models the type and swap are zeroed and their lists emptied, which
                    // matches the zeros that Save writes.
                    DataType = 0;
                    Swap = 0;
                    DataTypes.Reset(new ValueType[0]);
                    SwapTypes.Reset(new SwapType[0]);
                }

                // Operators depend only on the data model; an operator missing from the new list
                // is replaced, and that assignment updates parameter visibility through the
                // Operator setter.
                Operators.Reset(GetOperators(DataModel));
                if (!Operators.Contains(Operator))
                {
                    Operator = Operators.FirstOrDefault();
                }
            }
            finally
            {
                _updatingDependentState = false;
            }

            // Runs after the flag is cleared in finally, so an exception during the refresh does
            // not leave later changes unable to refresh.
            UpdateState();
        }

        /// <summary>
        /// Parses a parameter into the boxed numeric type chosen by DataType, so that the two range
        /// parameters compare as numbers of the same type. NaN and infinity are turned into
        /// FormatException so that ValidateParameter reports them as unparsable.
        /// </summary>
        private IComparable ToComparableValue(object value)
        {
            switch (DataType)
            {
                case ValueType.ModbusUInt16:
                    return Convert.ToUInt16(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusInt16:
                    return Convert.ToInt16(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusUInt32:
                    return Convert.ToUInt32(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusInt32:
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusUInt64:
                    return Convert.ToUInt64(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusInt64:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusSingle:
                   var singleValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    if (float.IsNaN(singleValue) || float.IsInfinity(singleValue))
                    {
                        throw new FormatException();
                    }
                    return singleValue;
                case ValueType.ModbusDouble:
                    var doubleValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    if (double.IsNaN(doubleValue) || double.IsInfinity(doubleValue))
                    {
                        throw new FormatException();
                    }
                    return doubleValue;
                default:
                    throw new FormatException();
            }
        }

        /// <summary>
        /// Stored values hold the raw bits of the value. Signed types reinterpret the low bits, for
        /// example a stored 65535 shown as ModbusInt16 is -1, and ModbusSingle reads the low 32
        /// bits as a float, so 0x3F800000 is shown as 1. Bit models show the number unchanged.
        /// </summary>
        private object ToDisplayValue(ulong value)
        {
            if (!IsValueTypeApplicable)
            {
                return value;
            }

            switch (DataType)
            {
                case ValueType.ModbusUInt16:
                    return (ushort)value;
                case ValueType.ModbusInt16:
                    return (short)(ushort)value;
                case ValueType.ModbusUInt32:
                   return (uint)value;
                case ValueType.ModbusInt32:
                    return (int)(uint)value;
                case ValueType.ModbusSingle:
                   var uint32Value = (uint)value;
                    var singleValue = BitConverter.ToSingle(BitConverter.GetBytes(uint32Value), 0);
                    return singleValue;
                case ValueType.ModbusUInt64:
                    return value;
                case ValueType.ModbusInt64:
                    return (long)value;
                case ValueType.ModbusDouble:
                    var doubleValue = BitConverter.ToDouble(BitConverter.GetBytes(value), 0);
                    return doubleValue;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Inverse of ToDisplayValue: the value is parsed in the selected type and its bits are
        /// widened to ulong, for example -1 as ModbusInt16 is stored as 65535, and 1.0 as
        /// ModbusSingle is stored as 1065353216.
        /// </summary>
        private ulong ToStoredValue(object value)
        {
            if (!IsValueTypeApplicable)
            {
                // Coil and discrete input values are stored as plain numbers, already limited to 0
                // or 1 by ValidateParameter.
                return Convert.ToUInt64(value, CultureInfo.InvariantCulture);
            }

            switch (DataType)
            {
                case ValueType.ModbusUInt16:
                    return Convert.ToUInt16(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusInt16:
                    return (ushort)Convert.ToInt16(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusUInt32:
                    return Convert.ToUInt32(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusInt32:
                    return (uint)Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusSingle:
                   var singleValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    return BitConverter.ToUInt32(BitConverter.GetBytes(singleValue), 0);
                case ValueType.ModbusUInt64:
                    return Convert.ToUInt64(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusInt64:
                    // A negative 64-bit value keeps its two's-complement bits, so -1 is stored as
                    // ulong.MaxValue.
                    return (ulong)Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case ValueType.ModbusDouble:
                    var doubleValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    // A double fills all 64 bits, so it is the only floating-point type that uses
                    // the whole stored value.
                    return BitConverter.ToUInt64(BitConverter.GetBytes(doubleValue), 0);
                default:
                    throw new FormatException();
            }
        }
    }
}
