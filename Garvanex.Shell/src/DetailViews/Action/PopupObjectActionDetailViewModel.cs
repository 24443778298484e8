/*
 * Edits a popup-object action: an optional video wall, a screen on that wall and a viewport. Load
 * takes the wall from ResourceParameterId and takes the screen and viewport from decoded
 * PopupObjectData; Save writes them back the same way. RespondVideoWallChange rebuilds the Screens
 * lookup from the refreshed video wall cache whenever the wall changes. Prerequisite rules require
 * a wall unless IsSystem, a screen present in Screens, and a non-negative viewport.
 */
using System.ComponentModel;
using Garvanex.Data.Localization;
using System.Linq;
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

#nullable enable

namespace Garvanex.Shell.Views.DetailViews.Action
{
	public class PopupObjectActionDetailViewModel : ActionDetailViewModel
	{
		private int _screenDisplayIndex;
		private int _viewPortId;

		public PopupObjectActionDetailViewModel() : base(ActionTypes.PopupObject, UseOption.Optional)
		{
			Screens = new BindingList<LookupEntry<int>>();

			ChangeVideoWallCommand = new HardCommand(ExecuteChangeVideoWallCommand, CanExecuteChangeVideoWallCommand);

			// useOption = Optional, extra validation for empty Video Wall id
			AddValidationRule(() => VideoWallId, () => this, x => x.VideoWallId != 0 || IsSystem, x => string.Format(Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat), ValidationSeverity.Prerequisite);

			// useOption = Optional, extra validation for disabled Screen id
			AddValidationRule(() => ScreenDisplayIndex, () => this,
				x => x.VideoWallId == 0 || x.Screens.Any(s => s.Key == x.ScreenDisplayIndex),
				x => string.Format(Resources.GenericValidation_FieldValueNotInList_ErrorFormat), ValidationSeverity.Prerequisite);

			// This rule sees the 1-based UI value. Save subtracts one, so UI 1 is stored as
			// viewport 0.
			AddValidationRule(() => ViewPortId, () => this,
				x => ViewPortId >= 0,
				x => string.Format(Resources.GenericValidation_FieldOutOfRange_ErrorFormat), ValidationSeverity.Prerequisite);
		}

		public ICommand ChangeVideoWallCommand { get; }

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int VideoWallId { get; private set; }

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public int ScreenDisplayIndex
		{
			// Stored screen ids are 0-based and shown 1-based. A stored 2 reads as 3, and setting
			// 3 stores 2, which matches the Screens key built from screen.Id + 1.
			get => _screenDisplayIndex + 1;
			set => SetProperty2(ref _screenDisplayIndex, value - 1);
		}

		public BindingList<LookupEntry<int>> Screens { get; }

		// UI wants indices based on 1, internal behaviour based on 0
		[NotifyPropertyChanged(false)]
		[TrackChanges]
		public int ViewPortId
		{
			get => _viewPortId;
			set => SetField2(ref _viewPortId, value);
		}

		private bool CanExecuteChangeVideoWallCommand()
		{
			return true;
		}

		private void ExecuteChangeVideoWallCommand()
		{
			var videoWallId = VideoWallId;
			// The wall is replaced and the screen list rebuilt only on confirmation.
			// ScreenDisplayIndex is kept, so a screen the new wall lacks fails the screen rule.
			if (!Views.Common.Utils.SelectVideoWallForPopupObjectAction(ref videoWallId, IsSystem))
				return;

			VideoWallId = videoWallId;
			RespondVideoWallChange();
		}

		public override void Load(ICSObject resource, ObjectResult response)
		{
			var action = (CentralServer.Action)resource;

			if (!resource.IsNew() && action.ActionType != MyActionType)
				return;

			base.Load(resource, response);

			VideoWallId =
				action.ActionType == MyActionType && action.ResourceParameterId != 0
					? action.ResourceParameterId
					: 0;

			// A new action of another type gets default PopupObjectData instead of decoding
			// parameters that were written for a different type.
			var popupObjectData = action.ActionType == MyActionType
				? action.DecodeAsPopupObjectData()
				: new PopupObjectData();

			_screenDisplayIndex = popupObjectData.ScreenId;
			_viewPortId = popupObjectData.ViewPortId + 1; // UI wants indices based on 1, internal behaviour based on 0

			RespondVideoWallChange();

			ResetChanges();
			Update();
		}

		private void RespondVideoWallChange()
		{
			using (Screens.SuspendListChangedEvents())
			{
				// Update screen-list
				Screens.Clear();
				// With no wall the list stays empty. The screen rule accepts this because it only
				// checks when VideoWallId is non-zero.
				if (VideoWallId != 0)
				{
					//read data from server
					Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.VideoWall });
					var videoWall = Globals.CurrentSession.DataReader.GetCachedItem<VideoWall>( VideoWallId );
					foreach ( var screen in videoWall.GetScreens() )
					{
						// Keys and labels are 1-based: screen Id 0 titled Left becomes key 1 with
						// label "1 - Left".
						var item = new LookupEntry<int>(screen.Id + 1, $"{( screen.Id + 1 )} - {screen.Title}");
						Screens.Add( item );
					}
				}
			}

			Update();
		}

		public override void Save(ICSObject resource, UpdateRequest request)
		{
			base.Save(resource, request);

			var action = (CentralServer.Action)resource;

			action.ResourceParameterId = VideoWallId;

			// Without a wall the screen is saved as 0, whatever was selected. The viewport shifts
			// back to 0-based.
			ParameterHelper.Encode(new PopupObjectData { ScreenId = (action.ResourceParameterId == 0 ? 0 : _screenDisplayIndex), ViewPortId = _viewPortId - 1 }, action);
		}

		protected override string GenerateTitle() =>
			string.Format(Resources.PopupObjectActionDetailViewModell_GenerateTitle_Format,
				GetTarget()?.Title, MyActionType.GetDisplayName(), VideoWallId == 0 ? null : Globals.CurrentSession.DataReader.GetCache<Resource>()?.GetValueOrDefault(VideoWallId)?.Title);
	}
}
