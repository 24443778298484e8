/*
 * Edits an action that writes a single value to a variable on an OPC client target, and converts
 * that edit to and from the stored action data. Load decodes the action into VariableId, ValueType
 * and Parameter1 and then resets change tracking. Save converts Parameter1 back according to
 * ValueType and encodes it onto the resource. The variable picker checks that the target client is
 * enabled and reachable, then opens a selector dialog that only accepts items passing
 * GetIsValidFunc. A _busy flag is set while the picker runs so that
 * CanExecuteSelectVariableIdCommand refuses a second run.
 */
using System;
using Garvanex.Data.Localization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Shared.Opc;
using Garvanex.Views;
using CentralServer;
using ICommand = Garvanex.Infrastructure.Bindings.Commands.ICommand;

namespace Garvanex.Shell.Views.DetailViews.Action
{
	public class OpcClientActionDetailViewModel : ActionDetailViewModel
	{
		readonly BindingList<OpcClientActionData.ActionOperators> _operators;
		readonly BindingList<VariableValueTypes> _valueTypes;

		bool _busy;
		OpcClientActionData _data;

		[TrackChanges]
		VariableValueTypes _valueType;

		public OpcClientActionDetailViewModel() : base(ActionTypes.OpcClient, UseOption.Hide)
		{
			_operators = new BindingList<OpcClientActionData.ActionOperators>();
			// Raw is left out of the choices offered, although Load can still set ValueType to Raw
			// from stored data.
			_valueTypes = new BindingList<VariableValueTypes>(Enum.GetValues(typeof(VariableValueTypes)).Cast<VariableValueTypes>().Where(x => x != VariableValueTypes.Raw).ToList());
			Parameter1 = new UiProperty(null);
			RegisterSubModel(() => Parameter1);

			SelectVariableIdCommand = new HardCommand(ExecuteSelectVariableIdCommand, CanExecuteSelectVariableIdCommand);

			// Validation rules
			AddValidationRule(() => VariableId, () => this, x => !String.IsNullOrWhiteSpace(x.VariableId), x => String.Format(Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat));
			// The validation predicate writes this captured variable and the message lambda reads
			// it. The message is only correct if the predicate has been evaluated first for the
			// same value.
			string parameter1_format = null;
			Parameter1.AddValidationRule(() => Parameter1.Value, () => this, x => ValidateParameter(Parameter1, out parameter1_format, out _), x => String.Format(parameter1_format));
		}

		/// <summary>
		/// Filter handed to the variable selector. An item qualifies only if its data type is known
		/// and not Raw, and its access rights include the Write flag. A null type or null rights
		/// rejects the item.
		/// </summary>
		private bool GetIsValidFunc(OpcTableItem item)
		{
			if (item.DataType == null || item.DataType == VariableValueTypes.Raw)
				return false;
			if (item.AccessRights == null || !((OpcItemAccessRightsFlags)item.AccessRights).HasFlag(OpcItemAccessRightsFlags.Write))
				return false;
			return true;
		}

		private IEnumerable<OpcClientActionData.ActionOperators> GetOperators(VariableValueTypes valueType)
		{
			if (valueType == VariableValueTypes.Raw)
				return new OpcClientActionData.ActionOperators[0];
			return new OpcClientActionData.ActionOperators[1];
		}

		/// <summary>
		/// Checks Parameter1 against the current ValueType and returns the converted value. A
		/// hidden parameter always passes. A null value fails with the "must contain value"
		/// message. Conversion exceptions, and the ArgumentOutOfRangeException thrown for an
		/// unknown type, fall through the empty catch to the "cannot be parsed" message.
		/// </summary>
		private bool ValidateParameter(UiProperty parameter, out string format, out IComparable value)
		{
			if (!parameter.IsVisible)
			{
				format = null;
				value = null;
				return true;
			}

			try
			{
				if (parameter.Value == null)
				{
					format = Resources.GenericValidation_FieldMustContainValue_ErrorFormat;
					value = null;
					return false;
				}

				switch (ValueType)
				{
					case VariableValueTypes.Double:
						// An empty text counts as missing, not as unparsable, so it gets the "must
						// contain value" message.
						if (String.IsNullOrEmpty(Convert.ToString(parameter.Value)))
						{
							format = Resources.GenericValidation_FieldMustContainValue_ErrorFormat;
							value = null;
							return false;
						}
						value = Convert.ToDouble(parameter.Value);
						format = null;
						return true;
					case VariableValueTypes.String:
						value = Convert.ToString(parameter.Value);
						format = null;
						return true;
					case VariableValueTypes.Int:
						if (String.IsNullOrEmpty(Convert.ToString(parameter.Value)))
						{
							format = Resources.GenericValidation_FieldMustContainValue_ErrorFormat;
							value = null;
							return false;
						}
						value = Convert.ToInt32(parameter.Value);
						format = null;
						return true;
					case VariableValueTypes.Int8:
						if (String.IsNullOrEmpty(Convert.ToString(parameter.Value)))
						{
							format = Resources.GenericValidation_FieldMustContainValue_ErrorFormat;
							value = null;
							return false;
						}
						var intValue = Convert.ToInt32(parameter.Value);
						value = intValue;
						// Only -1, 0 and 1 are accepted here. For example, 2 converts but fails
						// with the out-of-range message, and value is still set to 2.
						if (intValue != 0 && intValue != 1 && intValue != -1)
						{
							format = Resources.GenericValidation_FieldOutOfRange_ErrorFormat;
							return false;
						}
						format = null;
						return true;
					case VariableValueTypes.Raw:
						format = null;
						value = null;
						return true;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
			}

			format = Resources.OpcClientEventDetailViewModel_Value_cannot_be_parsed_to_selected_type_Format;
			value = null;
			return false;
		}

		public BindingList<OpcClientActionData.ActionOperators> Operators { get { return _operators; } }

		[TrackChanges(TrackChangesDetectionOptions.CheckHash)]
		public UiProperty Parameter1 { get; private set; }

		[NotifyPropertyChanged(false)]
		public ICommand SelectVariableIdCommand { get; private set; }

		[NotifyPropertyChanged(false)]
		public VariableValueTypes ValueType
		{
			get { return _valueType; }
			set
			{
				// SetField returns false when the value is unchanged, so UpdateState runs only on
				// an actual change.
				if (!PropertyChangedNotifier.SetField(ref _valueType, value))
					return;
				UpdateState();
			}
		}

		public BindingList<VariableValueTypes> ValueTypes { get { return _valueTypes; } }

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public string VariableId { get; private set; }

		/// <summary>
		/// The command is unavailable while a selection is running, when no target is set, or when
		/// the cached Live config for TargetId is missing or disabled.
		/// </summary>
		public bool CanExecuteSelectVariableIdCommand()
		{
			if (_busy)
				return false;
			if (TargetId == 0)
				return false;
			var opcClient = Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.OpcClientConfig>(TargetId, DatabaseType.Live);
			if (opcClient == null)
				return false;
			if (!opcClient.IsEnabled)
				return false;
			return true;
		}

		/// <summary>
		/// Runs as async void, so exceptions from the awaited calls are not returned to the caller.
		/// The finally block still clears _busy.
		/// </summary>
		public async void ExecuteSelectVariableIdCommand()
		{
			_busy = true;

			try
			{
				Update();

				// The OPC client cache is refreshed so that the enabled check below uses current
				// data rather than the cached state seen by CanExecute.
				await Globals.CurrentSession.DataReader.RefreshAsync(new[] { CSObjectTypes.OpcClients }, DatabaseType.Live);
				var opcClient = Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.OpcClientConfig>(TargetId, DatabaseType.Live);
				if (!opcClient.IsEnabled)
				{
					DialogUtils.ShowError(Resources.OpcClientEventDetailViewModel_ExecuteSelectVariableIdCommand_DisabledText,
						Resources.OpcClientEventDetailViewModel_ExecuteSelectVariableIdCommand_DisabledCaption,
						Resources.ErrorCaption);
					return;
				}

				var session = await Globals.GetConnectionAsync(opcClient.ServerId);
				using (session.UseRef())
				{
					await session.EnsureConnectionAsync();
					// A negative result from TestOpcClient is treated as a failed connection, and
					// the selector is not opened.
					if (await session.DataManager.DoAsync(x => x.TestOpcClient(TargetId)) < 0)
					{
						DialogUtils.ShowError(Resources.OpcClientEventDetailViewModel_ExecuteSelectVariableIdCommand_ConnectionFailedText,
							Resources.OpcClientEventDetailViewModel_ExecuteSelectVariableIdCommand_ConnectionFailedCaption,
							Resources.ErrorCaption);
						return;
					}

					var model = new OpcClientVariableSelectorViewModel(session, TargetId, GetIsValidFunc);
					// Passing null loads the root level of the variable tree before the dialog is
					// shown.
					model.GetChildNodes(null);
					using (var form = new ViewWrapper { View = new OpcClientEventVariableSelectorView { ViewModel = model }, ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.OkCancel })
					{
						if ((bool)DialogUtils.ShowDialogView(form))
						{
							// The variable and its type are taken from the selected row only when
							// the dialog returns true. Cancelling leaves both unchanged.
							VariableId = model.OpcItemTable.Current.OpcItemNode.ItemId;
							ValueType = OpcItemProperties.OpcTypeToVmsType(model.OpcItemTable.Current.OpcItemProperties.DataType);
						}
					}
				}
			}
			finally
			{
				_busy = false;
				Update();
			}
		}

		public override void Load(ICSObject resource, ObjectResult response)
		{
			var opcClientAction = (CentralServer.Action)resource;
			// An existing action of another type is left untouched, without calling base.Load. A
			// new resource of another type continues and receives empty OpcClientActionData.
			if (!resource.IsNew())
			{
				if (opcClientAction.ActionType != MyActionType)
					return;
			}

			base.Load(resource, response);

			_data = opcClientAction.ActionType == MyActionType ? opcClientAction.DecodeAsOpcClientActionData() : new OpcClientActionData();

			// Update controls
			ValueType = _data.ValueType;
			// Parameter1 is always shown, so ValidateParameter always applies its type checks
			// after a load.
			Parameter1.IsVisible = true;
			Parameter1.Caption = Resources.OpcClientActionDetailViewModel_Operator_Value;
			Parameter1.Description = Resources.OpcClientActionDetailViewModel_Operator_ValueDescription;
			VariableId = _data.VariableName;

			// The stored value is read from the field that matches the type. Int8 shares IntValue
			// with Int, and Raw shows an empty string.
			switch (_valueType)
			{
				case VariableValueTypes.Raw: Parameter1.Value = String.Empty; break;
				case VariableValueTypes.Double: Parameter1.Value = _data.DoubleValue; break;
				case VariableValueTypes.String: Parameter1.Value = _data.StringValue; break;
				case VariableValueTypes.Int: Parameter1.Value = _data.IntValue; break;
				case VariableValueTypes.Int8: Parameter1.Value = _data.IntValue; break;
				default: throw new ArgumentOutOfRangeException();
			}

			// Called after all fields are set, so the loaded values become the unchanged baseline
			// for change tracking.
			ResetChanges();
			Update();
		}

		public override void Save(ICSObject resource, UpdateRequest request)
		{
			base.Save(resource, request);

			var opcClientAction = (CentralServer.Action)resource;
			var opcClientActionData = new OpcClientActionData { VariableName = VariableId, ValueType = ValueType };

			// Only the field that matches ValueType is filled. Raw, and any type not listed,
			// stores no value. Conversion assumes Parameter1 already passed ValidateParameter.
			switch (ValueType)
			{
				case VariableValueTypes.Raw: break;
				case VariableValueTypes.Double: opcClientActionData.DoubleValue = Convert.ToDouble(Parameter1.Value); break;
				case VariableValueTypes.String: opcClientActionData.StringValue = Convert.ToString(Parameter1.Value); break;
				case VariableValueTypes.Int: opcClientActionData.IntValue = Convert.ToInt32(Parameter1.Value); break;
				case VariableValueTypes.Int8: opcClientActionData.IntValue = Convert.ToInt32(Parameter1.Value); break;
			}

			opcClientActionData.Encode(opcClientAction);
		}

		protected override string GenerateTitle()
		{
			var target = GetTarget();
			// With no target, targetName is null and the title is formatted with an empty target
			// name.
			var targetName = target?.Title;
			var actionTypeName = MyActionType.GetDisplayName();
			return String.Format(Resources.OpcClientEventDetailViewModel_GenerateTitle_Format, targetName, actionTypeName);
		}

		protected override void OnTargetChanged()
		{
			// The previous variable belongs to the old target, so it is cleared before the picker
			// is offered for the new one.
			VariableId = null;
			Update();

			// The cache is refreshed and the variable selector runs immediately, so changing the
			// target leads straight into choosing a variable on it.
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.OpcClients });
			SelectVariableIdCommand.Execute(null);
		}
	}
}
