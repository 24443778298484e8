/*
 * Edits a Modbus client action. Load decodes the stored ModbusClientAction parameter into bindable
 * properties, and Save encodes them back into the action. A register data model (Holding or Input)
 * enables Size, DataType and Swap, while Coil forces Bool with no swap and empties the option
 * lists. RefreshDependentState keeps Size, DataTypes, DataType, SwapTypes and Swap consistent
 * whenever DataModel, Size or DataType changes, and sets a flag so the setters it calls do not
 * re-enter it. Values are stored as raw 64-bit words and are converted to typed display values and
 * back according to DataType.
 */
using System;
using Garvanex.Data.Localization;
using System.ComponentModel;
using System.Globalization;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    public partial class ModbusClientActionDetailViewModel : ActionDetailViewModel
    {
        /// <summary>
        /// Modbus coil or register address; validation limits it to 0..65535.
        /// </summary>
        private int _address;
        private ModbusDataModel _dataModel;
        private Modbus.Managed.ValueType _dataType;
        /// <summary>
        /// Value size in bytes (2, 4 or 8), not the register count kept in the stored action; Load
        /// and Save convert between the two.
        /// </summary>
        private int _size;
        private Modbus.Managed.SwapType _swap;
        /// <summary>
        /// Set while RefreshDependentState runs, so the Size and DataType setters it calls do not
        /// start a nested refresh.
        /// </summary>
        private bool _updatingDependentState;
        /// <summary>
        /// Holds the value as entered, or as an invariant-culture string after Load; ToStoredValue
        /// parses it on Save.
        /// </summary>
        private object _value;

        public ModbusClientActionDetailViewModel()
            : base(ActionTypes.ModbusClient, UseOption.COMMAND_ENABLE_DISABLE)
        {
            // Only Coil and Holding are offered, although IsRegisterDataModel also treats Input as
            // a register model.
            DataModels = new BindingList<ModbusDataModel>
                {
                    ModbusDataModel.Coil,
                    ModbusDataModel.Holding
                };

            // Byte sizes; 2, 4 and 8 bytes correspond to 1, 2 and 4 registers.
            Sizes =
                new BindingList<int>
                {
                    2,
                    4,
                    8
                };

            // These start empty. RefreshDependentState fills them from GetDataTypes and
            // GetSwapTypes for the current Size when a register model is selected.
            SwapTypes = new BindingList<Modbus.Managed.SwapType>();
            DataTypes = new BindingList<Modbus.Managed.ValueType>();

            AddValidationRule(() => Address, () => this, x => x.Address.IsInRange<int>(0, ushort.MaxValue), x => string.Format(Resources.GenericValidation_FieldOutOfRange_ErrorFormat));

            // Both lambdas share this variable: ValidateValue stores the format for the failure it
            // found, and the message lambda formats that stored value. The message therefore
            // depends on the check having run first.
            string valueFormat = null;
            AddValidationRule(() => Value, () => this, x => ValidateValue(out valueFormat), x => string.Format(valueFormat));

            // DataType, Size and Swap are checked only for register models; for Coil these rules
            // always pass.
            AddValidationRule(() => DataType, () => this, x => !IsValueTypeApplicable || DataTypes.Contains(DataType), x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));

            AddValidationRule(() => Size, () => this, x => !IsSizeApplicable || Sizes.Contains(Size), x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));

            AddValidationRule(() => Swap, () => this, x => !IsSwapApplicable || SwapTypes.Contains(Swap), x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));
        }

        public BindingList<ModbusDataModel> DataModels { get; }

        public BindingList<int> Sizes { get; }

        public BindingList<Modbus.Managed.SwapType> SwapTypes { get; }

        public BindingList<Modbus.Managed.ValueType> DataTypes { get; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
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

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public object Value
        {
            get
            {
                return _value;
            }

            set
            {
                SetField2(ref _value, value);
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public ModbusDataModel DataModel
        {
            get
            {
                return _dataModel;
            }

            set
            {
                // Refreshes only on a real change; RefreshDependentState never assigns DataModel,
                // so this setter needs no re-entry guard.
                if (!SetField2(ref _dataModel, value))
                {
                    return;
                }

                RefreshDependentState();
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int Size
        {
            get
            {
                return _size;
            }

            set
            {
                if (!SetField2(ref _size, value))
                {
                    return;
                }

                // Skipped while RefreshDependentState itself normalizes Size, which would
                // otherwise recurse.
                if (!_updatingDependentState)
                {
                    RefreshDependentState();
                }
            }
        }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public Modbus.Managed.SwapType Swap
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

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public Modbus.Managed.ValueType DataType
        {
            get
            {
                return _dataType;
            }

            set
            {
                if (!PropertyChangedNotifier.SetField(ref _dataType, value))
                {
                    return;
                }

                // Same guard as Size, because RefreshDependentState assigns DataType while the
                // flag is set.
                if (!_updatingDependentState)
                {
                    RefreshDependentState();
                }
            }
        }

        /// <summary>
        /// Size, DataType and Swap all apply exactly when the data model is a register model.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public bool IsSizeApplicable => IsValueTypeApplicable;

        [NotifyPropertyChanged(false)]
        public bool IsValueTypeApplicable => IsRegisterDataModel(DataModel);

        [NotifyPropertyChanged(false)]
        public bool IsSwapApplicable => IsValueTypeApplicable;

        public override void Load(ICSObject resource, ObjectResult response)
        {
            // The cast is unconditional, so the resource must be a CentralServer.Action.
            var action = (CentralServer.Action)resource;

            // An existing action of another type is left untouched; a new resource is loaded with
            // a default ModbusClientAction.
            if (!resource.IsNew() && action.ActionType != MyActionType)
            {
                return;
            }

            base.Load(resource, response);

            var parameter =
                action.ActionType == MyActionType
                    ? action.DecodeAsModbusClientAction()
                    : new ModbusClientAction();

            // The stored Size is a register count, with 0 treated as 1 and then converted to
            // bytes: 0 → 1 → 2 bytes, 2 → 4 bytes, 4 → 8 bytes. Size is set first so that the
            // refreshes triggered by this and the following setters build the option lists for the
            // right size.
            Size = GetByteSize((int)(parameter.Size == 0 ? 1 : parameter.Size));
            Address = (int)parameter.Address;
            DataModel = parameter.DataModel;
            // The type is checked against DataTypes as rebuilt by the preceding setters; an
            // unlisted type falls back to the default for the size.
            DataType = GetSupportedDataType(parameter.Type, Size);
            Swap = GetSupportedSwap(parameter.Swap);
            // This is set last because ToDisplayValue reinterprets the raw word according to the
            // data model and DataType chosen above.
            Value = Convert.ToString(ToDisplayValue(parameter.Value), CultureInfo.InvariantCulture);

            // Clears change tracking so the loaded values are not reported as user edits.
            ResetChanges();

            UpdateState();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            base.Save(resource, request);

            var action = (CentralServer.Action)resource;

            // Coil actions are saved with Size 0, Type Bool and Swap None. Register actions
            // convert the byte size back to registers, for example 8 bytes → 4.
            ParameterHelper.Encode(
                new ModbusClientAction
                {
                    Address = (uint)Address,
                    Value = ToStoredValue(Value),
                    DataModel = DataModel,
                    Size = (uint)(IsValueTypeApplicable ? GetRegisterSize(Size) : 0),
                    Type = IsValueTypeApplicable ? DataType : Modbus.Managed.ValueType.Bool,
                    Swap = IsSwapApplicable ? Swap : Modbus.Managed.SwapType.None
                },
                action);
        }

        protected override string GenerateTitle()
        {
            // GetTarget may return null, in which case a null target name is passed to the format.
            var targetName = GetTarget()?.Title;
            var actionTypeName = MyActionType.GetDisplayName();

            return string.Format(Resources.SendMailActionDetailViewModel_GenerateTitle_Format, targetName, actionTypeName);
        }

        /// <summary>
        /// Returns true with a null format when valid. Null or empty text fails as missing. For
        /// Coil, the value must convert to an int of 0 or 1, so "2" fails as out of range. For
        /// register models, ToComparableValue must parse it as DataType; "40000" overflows Int16,
        /// for example. Any conversion exception falls to the catch and yields the cannot-be-parsed
        /// message.
        /// </summary>
        private bool ValidateValue(out string format)
        {
            try
            {
                if (Value == null)
                {
                    format = Resources.GenericValidation_FieldMustContainValue_ErrorFormat;
                    return false;
                }

                var valueDisplay = Convert.ToString(Value);
                if (string.IsNullOrEmpty(valueDisplay))
                {
                    format = Resources.GenericValidation_FieldMustContainValue_ErrorFormat;
                    return false;
                }

                if (!IsValueTypeApplicable)
                {
                    var boolValue = Convert.ToInt32(Value, CultureInfo.InvariantCulture);
                    if (!boolValue.IsInRange<int>(0, 1))
                    {
                        format = Resources.GenericValidation_FieldOutOfRange_ErrorFormat;
                        return false;
                    }
                }
                else
                {
                    // The result is discarded; only whether the conversion throws matters.
                    ToComparableValue(Value);
                }

                format = null;
                return true;
            }
            catch
            {
                // ignored
            }

            format = Resources.OpcClientEventDetailViewModel_Value_cannot_be_parsed_to_selected_type_Format;
            return false;
        }

        private static bool IsRegisterDataModel(ModbusDataModel dataModel)
        {
            return dataModel == ModbusDataModel.Holding || dataModel == ModbusDataModel.Input;
        }

        /// <summary>
        /// Maps a register count to bytes: 2 → 4, 4 → 8, and anything else, including 1, → 2.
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
        /// Inverse of GetByteSize: 4 → 2, 8 → 4, and any other byte size → 1 register.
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
        /// Normalizes any size other than 4 or 8 to 2, such as the initial 0.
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

        /// <summary>
        /// Picks the signed integer type for the normalized size: 2 → Int16, 4 → Int32, 8 → Int64.
        /// </summary>
        private static Modbus.Managed.ValueType GetDefaultDataType(int size)
        {
            switch (GetSupportedSize(size))
            {
                case 2:
                    return Modbus.Managed.ValueType.Int16;
                case 4:
                    return Modbus.Managed.ValueType.Int32;
                case 8:
                    return Modbus.Managed.ValueType.Int64;
                default:
                    return Modbus.Managed.ValueType.Bool;
            }
        }

        private Modbus.Managed.ValueType GetSupportedDataType(Modbus.Managed.ValueType dataType, int size)
        {
            // Keeps dataType only if the current DataTypes list offers it.
            if (!DataTypes.Contains(dataType))
            {
                return GetDefaultDataType(size);
            }

            return dataType;
        }

        private Modbus.Managed.SwapType GetSupportedSwap(Modbus.Managed.SwapType swap)
        {
            // Falls back to None when the current SwapTypes list does not offer the swap.
            if (!SwapTypes.Contains(swap))
            {
                return Modbus.Managed.SwapType.None;
            }

            return swap;
        }

        private void RefreshDependentState()
        {
            // Order matters: Size is normalized before the lists are rebuilt from it, and each
            // list is rebuilt before its selection is checked against it.
            _updatingDependentState = true;
            try
            {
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
                    // For Coil, type and swap are fixed and the lists are emptied; the validation
                    // rules skip these fields.
                    DataType = Modbus.Managed.ValueType.Bool;
                    Swap = Modbus.Managed.SwapType.None;
                    DataTypes.Reset(new Modbus.Managed.ValueType[0]);
                    SwapTypes.Reset(new Modbus.Managed.SwapType[0]);
                }
            }
            finally
            {
                // Cleared in finally so that an exception during the rebuild cannot leave the
                // setters' refresh permanently disabled.
                _updatingDependentState = false;
            }

            UpdateState();
        }

        /// <summary>
        /// Parses the value as the current DataType, throwing on bad text or out-of-range numbers;
        /// it is used only by validation.
        /// </summary>
        private IComparable ToComparableValue(object value)
        {
            switch (DataType)
            {
                case Modbus.Managed.ValueType.UInt16:
                    return Convert.ToUInt16(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.Int16:
                    return Convert.ToInt16(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.UInt32:
                    return Convert.ToUInt32(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.Int32:
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.UInt64:
                    return Convert.ToUInt64(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.Int64:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.Float:
                    var floatValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    // NaN and infinity throw FormatException, which ValidateValue reports as a
                    // parse error.
                    if (float.IsNaN(floatValue) || float.IsInfinity(floatValue))
                    {
                        throw new FormatException();
                    }

                    return floatValue;
                case Modbus.Managed.ValueType.Double:
                    var doubleValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    if (double.IsNaN(doubleValue) || double.IsInfinity(doubleValue))
                    {
                        throw new FormatException();
                    }

                    return doubleValue;
                // Any type not listed, including Bool, always fails.
                default:
                    throw new FormatException();
            }
        }

        /// <summary>
        /// Reinterprets the stored 64-bit word as the current DataType, reading only the low bits
        /// for narrower types. With Int16, a stored 65535 becomes (ushort)65535 and then the
        /// unchecked short -1. With Float, a stored 0x3F800000 reads as 1.0f.
        /// </summary>
        private object ToDisplayValue(ulong value)
        {
            // Coil values are shown as the raw number.
            if (!IsValueTypeApplicable)
            {
                return value;
            }

            switch (DataType)
            {
                case Modbus.Managed.ValueType.UInt16:
                    return (ushort)value;
                case Modbus.Managed.ValueType.Int16:
                    return unchecked((short)(ushort)value);
                case Modbus.Managed.ValueType.UInt32:
                    return (uint)value;
                case Modbus.Managed.ValueType.Int32:
                    return unchecked((int)(uint)value);
                case Modbus.Managed.ValueType.Float:
                    return BitConverter.ToSingle(BitConverter.GetBytes((uint)value), 0);
                case Modbus.Managed.ValueType.UInt64:
                    return value;
                case Modbus.Managed.ValueType.Int64:
                    return unchecked((long)value);
                case Modbus.Managed.ValueType.Double:
                    return BitConverter.ToDouble(BitConverter.GetBytes(value), 0);
                default:
                    return value;
            }
        }

        /// <summary>
        /// Inverse of ToDisplayValue: the typed value's bit pattern is widened into a ulong. Int16
        /// -1 gives 65535, Int32 -5 gives 4294967291, and Float 1.0 gives 1065353216.
        /// </summary>
        private ulong ToStoredValue(object value)
        {
            // Coil values are stored as the number itself, which validation limits to 0 or 1.
            if (!IsValueTypeApplicable)
            {
                return Convert.ToUInt64(value, CultureInfo.InvariantCulture);
            }

            switch (DataType)
            {
                case Modbus.Managed.ValueType.UInt16:
                    return Convert.ToUInt16(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.Int16:
                    return unchecked((ushort)Convert.ToInt16(value, CultureInfo.InvariantCulture));
                case Modbus.Managed.ValueType.UInt32:
                    return Convert.ToUInt32(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.Int32:
                    return unchecked((uint)Convert.ToInt32(value, CultureInfo.InvariantCulture));
                case Modbus.Managed.ValueType.Float:
                    // Float and Double store their IEEE bit pattern, not the numeric value.
                    return BitConverter.ToUInt32(BitConverter.GetBytes(Convert.ToSingle(value, CultureInfo.InvariantCulture)), 0);
                case Modbus.Managed.ValueType.UInt64:
                    return Convert.ToUInt64(value, CultureInfo.InvariantCulture);
                case Modbus.Managed.ValueType.Int64:
                    return unchecked((ulong)Convert.ToInt64(value, CultureInfo.InvariantCulture));
                case Modbus.Managed.ValueType.Double:
                    return BitConverter.ToUInt64(BitConverter.GetBytes(Convert.ToDouble(value, CultureInfo.InvariantCulture)), 0);
                default:
                    // An unlisted DataType makes Save throw here.
                    throw new FormatException();
            }
        }
    }
}
