/*
 * Edits an access-control action. Load decodes the stored action token into ActionId, and Save
 * encodes it back onto the server Action. For the current target, the view model fetches the
 * available access-control actions asynchronously into _actions and ActionDictionary, and lets the
 * user pick one from a grid dialog. The _busy flag is shared by both commands: it is set while a
 * fetch is in flight and blocks selection. A target change clears the selection and the cached
 * list, then starts a new fetch.
 */
using System;
using Garvanex.Data.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using CentralServer;

using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Data;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Action
{
	public class AccessControlActionDetailViewModel : ActionDetailViewModel
	{
		/// <summary>
		/// True from the start of a fetch until its finally block runs; both CanExecute methods
		/// read it.
		/// </summary>
		private bool _busy;
		/// <summary>
		/// The list from the last successful fetch for the current target; null before the first
		/// fetch completes and after a target change.
		/// </summary>
		private List<TitleIdPair> _actions;

		public AccessControlActionDetailViewModel()
			: base(ActionTypes.AccessControl, UseOption.Hide)
		{
			Validation = ValidationType.SetDataError;

			AddValidationRule(() => ActionId, () => this, x => x.ActionId != null, x => string.Format(Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat));
			// Fails only when an id is set and a non-empty list is loaded that lacks it; with no
			// list loaded yet, any id passes.
			AddValidationRule(() => ActionId, () => this, x => ActionId == null || !(_actions?.Count > 0) || (_actions?.Any(p => p.Id == ActionId) ?? false), x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat));

			SelectActionCommand = new HardCommand(ExecuteSelectActionCommand, CanExecuteSelectActionCommand);
			ReloadCommand = new HardCommand(ExecuteReloadCommand, CanExecuteReloadCommand);
		}

		#region Action

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public string ActionId { get; private set; }

		[NotifyPropertyChanged(false)]
		[Command(true)]
		public Garvanex.Infrastructure.Bindings.Commands.ICommand ReloadCommand { get; }

		[NotifyPropertyChanged(false)]
		[Command(true)]
		public Garvanex.Infrastructure.Bindings.Commands.ICommand SelectActionCommand { get; }

		#endregion

		public override void Load(CentralServer.ICSObject resource, ObjectResult response)
		{
			var element = (CentralServer.Action)resource;

			// Do not load if not specific type
			if (!resource.IsNew() && element.ActionType != MyActionType) return;

			base.Load(resource, response);

			// A new resource of another type yields null data, so ActionId starts empty.
			var data = element.ActionType == MyActionType ? ParameterHelper.DecodeAsAccessControlSystemActionData(element) : null;
			ActionId = data?.ActionToken;

			// Called after ActionId is assigned, so the loaded value is the baseline rather than a
			// pending edit.
			ResetChanges();

			Update();

			// The handler is async void, so Load returns before the list arrives; the title and
			// validation only see the list once the fetch completes.
			ReloadCommand.Execute(null);
		}
		
		public override void Save(CentralServer.ICSObject resource, UpdateRequest request)
		{
			base.Save(resource, request);

			var element = (CentralServer.Action)resource;

			// Only ActionToken is written, after base.Save has stored the common fields.
			ParameterHelper.Encode(new AccessControlSystemActionData()
			{
				ActionToken = ActionId
			}, element);
		}

		protected override string GenerateTitle()
		{
			var targetTitle = GetTarget()?.Title;
			var typeTitle = MyActionType.GetDisplayName();

			string actionTitle = null;

			// Until ActionDictionary is loaded, or if the id is missing from it, the action part
			// of the title is null.
			if (ActionId != null)
				actionTitle = ActionDictionary?.GetValueOrDefault(ActionId)?.Title;

			return string.Format(Resources.ChannelActionDetailViewModel_GenerateTitle_Format, targetTitle, typeTitle, actionTitle);
		}

		public Dictionary<string, TitleIdPair> ActionDictionary { get; private set; }

		/// <summary>
		/// Actions belong to a target, so the old selection and list are dropped before the fetch
		/// for the new target.
		/// </summary>
		protected override void OnTargetChanged()
		{
			ActionId = null;
			Update();

			_actions = null;
			ActionDictionary = null;

			ReloadCommand.Execute(null);
		}

		#region Reload command

		private bool CanExecuteReloadCommand()
		{
			if (_busy) return false;
			return TargetId != 0;
		}

		private async void ExecuteReloadCommand()
		{
			// Captured before the await and compared afterwards to detect a target change during
			// the fetch.
			var targetId = TargetId;
			_busy = true;
			Update();

			try
			{
				var response = await Globals.CurrentSession.DataManager.DoAsync(x => x.GetAccessControlActions(targetId), CancellationToken.None);
				// A list for a target that is no longer current is dropped and reloaded below.
				if (targetId != TargetId) return;
				_actions = response;
				ActionDictionary = _actions?.ToDictionary(x => x.Id);
			}

			catch (OperationCanceledException) { }

			catch (Exception e)
			{
				DialogUtils.ShowError(e.Message);
			}

			finally
			{
				_busy = false;
				Update();
				// If the target changed while this fetch ran, a fetch for the new target starts,
				// so the final list matches TargetId.
				if (targetId != TargetId) ReloadCommand.Execute(null);
			}
		}

		#endregion

		#region Select action command

		/// <summary>
		/// Grid picker with one title column and single selection, used by the select command.
		/// </summary>
		private class AccessControlActionGridSelectorView : GridSelectorViewBase<TitleIdPair>
		{
			public AccessControlActionGridSelectorView()
			{
				GridViewBinder.AddColumn(c => c.NewColumn<TitleIdPair, string>(GridColumnType.TextEditor, Resources.TitleColumn_Caption, 200, x => x.Title));
				_gridView.SingleSelect();
			}
		}

		private bool CanExecuteSelectActionCommand()
		{
			return !_busy;
		}

		private void ExecuteSelectActionCommand()
		{
			// Preselects the entry for the current id; this is null when the id is empty or not in
			// the list.
			var initialValue = string.IsNullOrEmpty(ActionId) ? null : _actions?.FirstOrDefault(x => x.Id == ActionId);

			var model = new SingleItemSelectorViewModel<TitleIdPair>(_actions ?? new List<TitleIdPair>())
			{
				Current = initialValue
			};

			var view = new ViewWrapper() { View = new AccessControlActionGridSelectorView() { ViewModel = model, TableCaption = Resources.ChannelActionDetailViewModel_ExecuteSelectChannelAction_TableCation } };

			var result = DialogUtils.ShowDialogView(view);

			// Check if changed
			if (result && model.Current != null)
			{
				// A cancelled dialog or an empty pick leaves ActionId as it was, so this dialog
				// never clears the selection.
				ActionId = model.Current?.Id;
				Update();
			}
		}

		#endregion
	}
}
