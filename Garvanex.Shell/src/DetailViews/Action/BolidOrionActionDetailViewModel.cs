/*
 * Edit model for one action type that exposes a single camera code. The constructor lists the
 * selectable codes and adds a rule rejecting any Code outside that list. Load decodes the stored
 * parameters into Code, then clears change tracking. Save runs the base save and writes Code back
 * into the action's parameters.
 */
using System;
using Garvanex.Data.Localization;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.Action
{
	public class BolidOrionActionDetailViewModel : ActionDetailViewModel
	{
		public BolidOrionActionDetailViewModel()
			: base(ActionTypes.BolidOrionAction)
		{
			// FireExtinguish is left out, so a decoded FireExtinguish value fails the rule below.
			Codes = new BindingList<OrionCameraActionCodes>(Enum.GetValues(typeof(OrionCameraActionCodes))
															.Cast<OrionCameraActionCodes>()
															.Where(x => x != OrionCameraActionCodes.FireExtinguish)
															.ToList());

			AddValidationRule(() => Code,
							  () => this,
							  x => Codes.Contains(x.Code),
							  x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));
		}

		#region [ PROPERTIES ]

		public readonly BindingList<OrionCameraActionCodes> Codes;

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public OrionCameraActionCodes Code
		{
			get => _code;
			set => SetField2(ref _code, value);
		}
		private OrionCameraActionCodes _code;

		#endregion

		#region [ METHODS ]

		public override void Load(ICSObject resource, ObjectResult response)
		{
			var action = (CentralServer.Action)resource;
			// Existing actions of another type are skipped entirely, even the base load.
			if (!resource.IsNew() && action.ActionType != MyActionType)
				return;

			base.Load(resource, response);
			// A new action of another type gets default data, and its int code is cast to the
			// enum.
			_data = action.ActionType == MyActionType ? ParameterHelper.DecodeAsBolidOrionData(action) : new BolidOrionData();
			Code = (OrionCameraActionCodes)_data.Code;

			// Reset after assigning Code so that loading doesn't count as an edit.
			ResetChanges();
			UpdateState();
		}

		public override void Save(ICSObject resource, UpdateRequest request)
		{
			base.Save(resource, request);
			var action = (CentralServer.Action)resource;
			// A fresh object carrying only Code is encoded; _data is not reused.
			ParameterHelper.Encode(new BolidOrionData { Code = (int)Code }, action);
		}

		protected override string GenerateTitle()
		{
			// With no target, deviceName is null and formats as empty text.
			var deviceName = GetTarget()?.Title;
			var typeName = MyActionType.GetDisplayName();
			return String.Format(Resources.BolidOrionActionDetailViewModel_GenerateTitle_Format, deviceName, typeName);
		}

		#endregion

		#region [ PRIVATE FIELDS ]

		private BolidOrionData _data;

		#endregion
	}
}
