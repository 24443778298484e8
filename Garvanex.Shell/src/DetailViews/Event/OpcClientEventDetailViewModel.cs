/*
 * Edits an event whose condition watches one OPC variable. The user picks the variable in a
 * selector dialog, and its data type decides which operators are offered and how the one or two
 * parameter fields are parsed. Load decodes the stored ConditionData into VariableId, ValueType,
 * Operator and the parameter text, and Save builds a new ConditionData from them and encodes it
 * onto the event. Setting ValueType refills the operator list and may replace the operator, and
 * setting Operator decides which parameter fields are shown and how they are labelled. Validation
 * parses each visible parameter for the current type, and the range check reuses the values those
 * parses leave in shared locals.
 */
using System;
using Garvanex.Data.Localization;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.Data;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Views.DetailViews.Shared;
using Garvanex.Shell.Views.DetailViews.Shared.Opc;
using Garvanex.Views;
using StringResources = Garvanex.Shell.Properties.Resources;

#nullable enable

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public partial class OpcClientEventDetailViewModel : EventDetailViewModel
    {
        #region Private Fields

        /// <summary>
        /// Operators offered for the current ValueType; the ValueType setter refills this same list
        /// in place rather than replacing it, so anything bound to it sees the change.
        /// </summary>
        private readonly BindingList<ConditionData.ConditionOperators> _operators;
        /// <summary>
        /// Types the user can choose from, fixed in the constructor to four entries with Unknown
        /// left out.
        /// </summary>
        private readonly BindingList<VariableValueTypes> _valueTypes;

        /// <summary>
        /// True while the variable selector flow runs, making CanExecuteSelectVariableIdCommand
        /// return false so the flow can't be started a second time.
        /// </summary>
        private bool _busy;
        /// <summary>
        /// Condition decoded by the most recent Load, or a fresh ConditionData when the event isn't
        /// yet of this type.
        /// </summary>
        private ConditionData? _data;

        #endregion Private Fields

        #region Public Properties

        [NotifyPropertyChanged(false)]
        public ConditionData.ConditionOperators Operator
        {
            get => _operator;
            set
            {
                // SetField returning false means the value didn't change, so the field layout and
                // state are left untouched.
                if (PropertyChangedNotifier.SetField(ref _operator, value) == false)
                {
                    return;
                }

                // Picks how many parameter fields the operator needs and how they are labelled:
                // none for None, one for comparisons, Contains, Matches and the bit operators, two
                // for the range operators.
                switch (_operator)
                {
                    case ConditionData.ConditionOperators.None:
                        Parameter1.IsVisible    = false;
                        Parameter2.IsVisible   = false;
                        break;

                    case ConditionData.ConditionOperators.Equal:
                    case ConditionData.ConditionOperators.NotEqual:
                    case ConditionData.ConditionOperators.GreaterThan:
                    case ConditionData.ConditionOperators.GreaterOrEqual:
                    case ConditionData.ConditionOperators.LessThan:
                    case ConditionData.ConditionOperators.LessOrEqual:
                        Parameter1.IsVisible    = true;
                        Parameter1.Caption      = StringResources.OpcClientEventDetailViewModel_Operator_Value;
                        Parameter1.Description  = StringResources.OpcClientEventDetailViewModel_Operator_Value;
                        Parameter2.IsVisible   = false;
                        break;

                    case ConditionData.ConditionOperators.Contains:
                        Parameter1.IsVisible    = true;
                        Parameter1.Caption      = StringResources.OpcClientEventDetailViewModel_Operator_Value;
                        Parameter1.Description  = StringResources.OpcClientEventDetailViewModel_Operator_Value;
                        Parameter2.IsVisible   = false;
                        break;

                    case ConditionData.ConditionOperators.Matches:
                        Parameter1.IsVisible    = true;
                        Parameter1.Caption      = StringResources.OpcClientEventDetailViewModel_Operator_Regular_expression;
                        Parameter1.Description  = StringResources.OpcClientEventDetailViewModel_Operator_Regular_expression;
                        Parameter2.IsVisible    = false;
                        break;

                    // Only these two operators show Parameter2; the constructor's range rule then
                    // requires its value to be greater than Parameter1.
                    case ConditionData.ConditionOperators.InsideRange:
                    case ConditionData.ConditionOperators.OutsideRange:
                        Parameter1.IsVisible    = true;
                        Parameter1.Caption      = StringResources.OpcClientEventDetailViewModel_Operator_Range_start;
                        Parameter1.Description  = StringResources.OpcClientEventDetailViewModel_Operator_Range_start_value;
                        Parameter2.IsVisible   = true;
                        Parameter2.Caption     = StringResources.OpcClientEventDetailViewModel_Operator_Range_end;
                        Parameter2.Description = StringResources.OpcClientEventDetailViewModel_Operator_Range_end_value;
                        break;

                    case ConditionData.ConditionOperators.AllBitsSet:
                    case ConditionData.ConditionOperators.AnyBitsSet:
                        Parameter1.IsVisible    = true;
                        Parameter1.Caption      = StringResources.OpcClientEventDetailViewModel_Operator_Bit_mask;
                        Parameter1.Description  = StringResources.OpcClientEventDetailViewModel_Operator_Bit_mask;
                        Parameter2.IsVisible   = false;
                        break;

                    // An operator not listed above throws instead of leaving the fields in an
                    // undefined layout.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                UpdateState();
            }
        }

        public BindingList<ConditionData.ConditionOperators> Operators => _operators;

        [TrackChanges(TrackChangesDetectionOptions.ExcludeFromHashCode)]
        public BaseProperty Parameter1 { get; private set; }

        [TrackChanges(TrackChangesDetectionOptions.ExcludeFromHashCode)]
        public BaseProperty Parameter2 { get; private set; }

        [NotifyPropertyChanged(false)]

        public ICommand SelectVariableIdCommand { get; private set; }

        [NotifyPropertyChanged(false)]
        public VariableValueTypes ValueType
        {
            get => _valueType;
            set
            {
                if (PropertyChangedNotifier.SetField(ref _valueType, value) == false)
                {
                    return;
                }

                // Replaces the contents of Operators with the set GetOperators returns for the new
                // type.
                Garvanex.Infrastructure.Bindings.Helpers.Reset(Operators, GetOperators(value));

                // If the current operator isn't offered for the new type, the first offered one is
                // used; FirstOrDefault gives the enum default when the list is empty. Going
                // through the Operator setter also relabels the parameter fields.
                if (Operators.Contains(Operator) == false)
                {
                    Operator = Operators.FirstOrDefault();
                }

                UpdateState();
            }
        }

        public BindingList<VariableValueTypes> ValueTypes => _valueTypes;

        /// <summary>
        /// Id of the chosen OPC item; set from the selector dialog, cleared when the source
        /// changes, and required to be non-blank by validation.
        /// </summary>
        [TrackChanges, NotifyPropertyChanged(false)]
        public string VariableId { get; private set; }

        #endregion Public Properties

        #region Public Constructors

        public OpcClientEventDetailViewModel()
            : base(EventTypes.OpcClient, UseOption.Hidden)
        {
            _operators  = new BindingList<ConditionData.ConditionOperators>();
            _valueTypes =
                [
                    VariableValueTypes.Integer,
                    VariableValueTypes.Float,
                    VariableValueTypes.String,
                    VariableValueTypes.Bit
                ];

            // Binding stuff

            Parameter1 = new BaseProperty();
            Parameter2 = new BaseProperty();
            RegisterSubModel(() => Parameter1);
            RegisterSubModel(() => Parameter2);

            // The command is only enabled while no selection is running and the source is an
            // enabled OPC client config.
            SelectVariableIdCommand = new HardCommand(ExecuteSelectVariableIdCommand, CanExecuteSelectVariableIdCommand);

            // Validation

            AddValidationRule(() => VariableId,
                              () => this,
                              x => string.IsNullOrWhiteSpace(x.VariableId) == false,
                              x => string.Format(StringResources.GenericValidation_FieldValueIsNotSelected_ErrorFormat),
                              ValidationSeverity.Error);

            // format1 and value1 are written on each run of Parameter1's rule and then read by
            // that rule's message and by the range rule on Parameter2, so these closures share
            // state.
            string?      format1 = null;
            IComparable? value1  = null;

            Parameter1.AddValidationRule(() => Parameter1.Value,
                                         () => this,
                                         x => ValidateParameter(Parameter1, out format1, out value1),
                                         x => string.Format(format1!),
                                         ValidationSeverity.Error);

            // Same pattern for Parameter2: its rule fills format2 and value2 for its own message
            // and for the range rule below.
            string?      format2 = null;
            IComparable? value2  = null;

            Parameter2.AddValidationRule(() => Parameter2.Value,
                                         () => this,
                                         x => ValidateParameter(Parameter2, out format2, out value2),
                                         x => string.Format(format2!),
                                         ValidationSeverity.Error);

            // Passes when either side is missing or couldn't be parsed, leaving that to the
            // field's own rule; otherwise the end must be strictly greater, so start 10 with end
            // 10 fails and end 11 passes. value1 is whatever Parameter1's rule stored last time it
            // ran.
            Parameter2.AddValidationRule(() => Parameter2.Value,
                                         () => this,
                                         x => value1 is null || value2 is null || value2.CompareTo(value1) > 0,
                                         x => string.Format(StringResources.OpcClientEventDetailViewModel_Value_MustBeGreaterThanOther_Format,
                                                            Parameter1.FieldNames[StringResources.OpcClientEventDetailViewModel_Operator_Value]),
                                         ValidationSeverity.Error);

            // Rejects an operator that isn't in the list for the current type, for example one
            // loaded from stored data that the type doesn't offer.
            AddValidationRule(() => Operator,
                              () => this,
                              x => Operators.Contains(Operator),
                              x => string.Format(StringResources.GenericValidation_FieldValueNotInList_ErrorFormat),
                              ValidationSeverity.Error);
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Enables the selector only when no selection is running, a source is set (SourceId not
        /// 0), and the cached OPC client config for that source is enabled.
        /// </summary>
        public bool CanExecuteSelectVariableIdCommand()
        {
            if (_busy)
            {
                return false;
            }

            if (SourceId == 0)
            {
                return false;
            }

            // Reads the cached config without refreshing it; the execute path refreshes and checks
            // again before connecting.
            if (Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.OpcClientConfig>(SourceId).IsEnabled == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the whole selection: refreshes configs, re-checks that the client is enabled,
        /// connects to the client's server, tests the client, shows the selector dialog and copies
        /// the accepted item into VariableId and ValueType.
        /// </summary>
        public async void ExecuteSelectVariableIdCommand()
        {
            try
            {
                // Busy is set and Update called before the first await, so the command is already
                // disabled while the rest of the flow runs.
                _busy = true;
                Update();

                // Refreshing first means the enabled check below sees the current config rather
                // than the cached copy CanExecute used.
                await Globals.CurrentSession.DataReader.RefreshAsync([CSObjectTypes.OpcClientConfig]);

                var config = Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.OpcClientConfig>(SourceId);

                if (!config.IsEnabled)
                {
                    DialogUtils.ShowError(StringResources.OpcClientEventDetailViewModel_ExecuteSelectVariableIdCommand_DisabledText,
                                          StringResources.OpcClientEventDetailViewModel_ExecuteSelectVariableIdCommand_DisabledCaption,
                                          StringResources.ErrorCaption);
                    return;
                }

                var connection = await Globals.GetConnectionAsync(config.ServerId);

                // The reference is held until the method ends, which covers the whole time the
                // dialog is open.
                using var connectionRef = connection.UseRef();

                await connection.EnsureConnectionAsync();

                // A negative return code from TestOpcClient counts as a failed connection, and no
                // dialog is shown.
                var returnCode = await connection.DataManager.DoAsync(x => x.TestOpcClient(SourceId));

                if (returnCode < 0)
                {
                    DialogUtils.ShowError(StringResources.OpcClientEventDetailViewModel_ExecuteSelectVariableIdCommand_ConnectionFailedText,
                                          StringResources.OpcClientEventDetailViewModel_ExecuteSelectVariableIdCommand_ConnectionFailedCaption,
                                          StringResources.ErrorCaption);
                    return;
                }

                // GetIsValidFunc decides which items in the selector may be chosen.
                var viewModel = new OpcClientVariableSelectorViewModel(connection, SourceId, GetIsValidFunc);

                // Child nodes are loaded before the view is built, so the dialog opens with its
                // first level filled.
                viewModel.GetChildNodes();

                using var viewWrapper = new ViewWrapper();

                viewWrapper.View = new OpcClientEventVariableSelectorView
                {
                    ViewModel = viewModel
                };

                viewWrapper.ViewHeaderControlMode = GarvanexViewHeaderControl.ViewHeaderControlMode.ShowCancelAccept;

                // Only an accepted dialog (true) copies the selection; a cancel or a null result
                // leaves the current values untouched.
                if (DialogUtils.ShowDialogView(viewWrapper) == true)
                {
                    VariableId             = viewModel.OpcItemTable.Current.OpcItemNode.ItemId;
                    // The OPC data type is mapped to a VariableValueTypes value, and assigning it
                    // through the setter refills the operator list for that type.
                    ValueType              = viewModel.OpcItemTable.Current.OpcItemProperties.DataType.OpcTypeToVmsType();
                }
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions, so the command
                // is enabled again.
                _busy = false;

                Update();
            }
        }

        public override void Load(ICSObject resource, ObjectResult response)
        {
            // While this flag is set OnSourceChanged returns early, so source changes during the
            // load neither clear VariableId nor open the selector.
            _isLoading = true;

            try
            {
                var @event = (CentralServer.Event)resource;

                // An existing event of another type is not loaded at all; the return still runs
                // the finally block but skips ResetChanges and Update.
                if (resource.IsNew() == false && @event.EventType != MyEventType)
                {
                    return;
                }

                base.Load(resource, response);

                // A new event that isn't yet of this type starts from an empty ConditionData.
                _data     = @event.EventType == MyEventType ? ParameterHelper.DecodeAsConditionData(@event)! : new ConditionData();
                // ValueType must come before Operator: its setter refills the list and may choose
                // a fallback operator, and the next line then sets the stored one.
                ValueType = _data.ValueType;
                Operator  = _data.Operator;

                VariableId = _data.VariableName;

                // Fills the parameter text for the loaded type; numbers are written with the
                // invariant culture, so a double 2.5 becomes "2.5", which ValidateParameter and
                // Save parse back with the same culture.
                switch (_valueType)
                {
                    // Unknown leaves Parameter1 as empty text and Parameter2 as null.
                    case VariableValueTypes.Unknown:
                        Parameter1.Value = string.Empty;
                        Parameter2.Value = null;
                        break;
                    case VariableValueTypes.Float:
                        Parameter1.Value = Convert.ToString(_data.DoubleValue,  CultureInfo.InvariantCulture);
                        Parameter2.Value = Convert.ToString(_data.DoubleValue2, CultureInfo.InvariantCulture);
                        break;
                    case VariableValueTypes.String:
                        Parameter1.Value = _data.StringValue;
                        Parameter2.Value = null;
                        break;
                    case VariableValueTypes.Integer:
                    case VariableValueTypes.Bit:
                        Parameter1.Value = Convert.ToString(_data.IntValue,  CultureInfo.InvariantCulture);
                        Parameter2.Value = Convert.ToString(_data.IntValue2, CultureInfo.InvariantCulture);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            finally
            {
                _isLoading = false;
            }

            // Runs after the loading flag is cleared, so for a new event the source-change
            // handling really runs: the variable is cleared and the selector opens.
            if (IsNew)
            {
                OnSourceChanged();
            }

            // Called after every loaded value is assigned, so none of those assignments is left
            // outside the reset.
            ResetChanges();
            Update();
        }

        /// <summary>
        /// Builds a fresh ConditionData from the current fields on top of what base.Save writes,
        /// then encodes it onto the event. A ValueType that matches no case below, such as Unknown,
        /// stores only the name, operator and type.
        /// </summary>
        public override void Save(ICSObject resource, UpdateRequest request)
        {
            base.Save(resource, request);

            var @event = (CentralServer.Event)resource;

            var data = new ConditionData
            {
                VariableName = VariableId,
                Operator     = Operator,
                ValueType    = ValueType
            };

            // Only the fields for the chosen type are filled. The second limit is written only
            // when Parameter2 is shown, which happens for range operators. Float values are read
            // with the invariant culture, matching the formatting used in Load.
            switch (ValueType)
            {
                case VariableValueTypes.Float:
                    data.DoubleValue = Convert.ToDouble(Parameter1.Value, CultureInfo.InvariantCulture);
                    if (Parameter2.IsVisible) data.DoubleValue2 = Convert.ToDouble(Parameter2.Value, CultureInfo.InvariantCulture);
                    break;

                case VariableValueTypes.String:
                    data.StringValue = Convert.ToString(Parameter1.Value);
                    break;

                case VariableValueTypes.Integer:
                case VariableValueTypes.Bit:
                    // Convert.ToInt32 parses with the current culture, the same way
                    // ValidateParameter does for Integer and Bit.
                    data.IntValue = Convert.ToInt32(Parameter1.Value);
                    if (Parameter2.IsVisible) data.IntValue2 = Convert.ToInt32(Parameter2.Value);
                    break;
            }

            // The encoded condition is what Load decodes again with
            // ParameterHelper.DecodeAsConditionData.
            ParameterHelper.Encode(data, @event);
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Combines the source's title, which may be null when there is no source, with the display
        /// name of this event type.
        /// </summary>
        protected override string? GenerateTitle()
        {
            var serverName = GetSource()?.Title;
            var eventType  = MyEventType.GetDisplayName();

            return string.Format(StringResources.OpcClientEventDetailViewModel_GenerateTitle_Format, serverName, eventType);
        }

        /// <summary>
        /// When the user picks another source outside a load, the old variable no longer applies,
        /// so it is cleared and the selector opens at once.
        /// </summary>
        protected override void OnSourceChanged()
        {
            if (_isLoading == true)
            {
                return;
            }

            VariableId = null;

            Update();

            // A synchronous refresh makes the enabled check in CanExecuteSelectVariableIdCommand
            // see current data before the command runs.
            Globals.CurrentSession.DataReader.Refresh([CSObjectTypes.OpcClientConfig]);
            SelectVariableIdCommand.Execute();
        }

        #endregion Protected Methods

        #region Private Fields

        /// <summary>
        /// Backing field for Operator, written through SetField so the setter can tell whether it
        /// changed.
        /// </summary>
        [TrackChanges]
        private ConditionData.ConditionOperators _operator;

        /// <summary>
        /// Backing field for ValueType, written through SetField in the same way.
        /// </summary>
        [TrackChanges]
        private VariableValueTypes _valueType;

        /// <summary>
        /// True only inside Load's try block; OnSourceChanged checks it.
        /// </summary>
        private bool _isLoading;

        #endregion Private Fields

        #region Private Methods

        /// <summary>
        /// Filter for the selector: an item can be chosen only when its data type is known and not
        /// Unknown and its access rights include Read.
        /// </summary>
        private bool GetIsValidFunc(OpcTableItem item)
        {
            if (item.DataType == null)
            {
                return false;
            }

            if (item.DataType == VariableValueTypes.Unknown)
            {
                return false;
            }

            if (item.AccessRights is null || item.AccessRights.Value.HasFlag(OpcItemAccessRightsFlags.Read) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks one parameter field for the current ValueType and returns the error format
        /// through format and the parsed value through value, which the range rule then compares.
        /// </summary>
        private bool ValidateParameter(BaseProperty parameter, out string? format, out IComparable? value)
        {
            // A hidden field is always valid and yields no value, so the range rule passes while
            // Parameter2 is hidden.
            if (parameter.IsVisible == false)
            {
                format = null;
                value = null;
                return true;
            }

            try
            {
                if (parameter.Value == null)
                {
                    format = StringResources.GenericValidation_FieldMustContainValue_ErrorFormat;
                    value  = null;
                    return false;
                }

                switch (ValueType)
                {
                    case VariableValueTypes.Float:
                        if (string.IsNullOrEmpty(Convert.ToString(parameter.Value)))
                        {
                            format = StringResources.GenericValidation_FieldMustContainValue_ErrorFormat;
                            value  = null;
                            return false;
                        }

                        // For example "2.5" gives 2.5; text that can't be parsed throws and is
                        // caught below, which gives the parse-failure message.
                        value  = Convert.ToDouble(parameter.Value, CultureInfo.InvariantCulture);
                        format = null;
                        return true;

                    case VariableValueTypes.String:
                        // Any non-null text is accepted for strings, including empty text.
                        value  = Convert.ToString(parameter.Value);
                        format = null;
                        return true;

                    case VariableValueTypes.Integer:
                        if (string.IsNullOrEmpty(Convert.ToString(parameter.Value)))
                        {
                            format = StringResources.GenericValidation_FieldMustContainValue_ErrorFormat;
                            value  = null;
                            return false;
                        }

                        // For example "12" gives 12; text that isn't a number, or is outside the
                        // Int32 range, throws and ends at the parse-failure message.
                        value  = Convert.ToInt32(parameter.Value);
                        format = null;
                        return true;

                    case VariableValueTypes.Bit:
                        if (string.IsNullOrEmpty(Convert.ToString(parameter.Value)))
                        {
                            format = StringResources.GenericValidation_FieldMustContainValue_ErrorFormat;
                            value  = null;
                            return false;
                        }

                        var bit = Convert.ToInt32(parameter.Value);

                        // Only 0, 1 and -1 are accepted; for example 2 gives the out-of-range
                        // message, and the value is still returned as 2.
                        if (bit != 0 && bit != 1 && bit != -1)
                        {
                            format = StringResources.GenericValidation_FieldOutOfRange_ErrorFormat;
                            value  = bit;
                            return false;
                        }

                        value  = bit;
                        format = null;
                        return true;

                    // Unknown can't be parsed to anything, so it falls through to the
                    // parse-failure message.
                    case VariableValueTypes.Unknown:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
            }

            // Reached for Unknown and for every conversion that threw.
            format = StringResources.OpcClientEventDetailViewModel_Value_cannot_be_parsed_to_selected_type_Format;
            value = null;
            return false;
        }

        #endregion Private Methods
    }
}
