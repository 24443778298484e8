/*
 * Holds the editable state of an action that activates a recording profile: a title, a target and
 * one profile resource. Load resolves the profile from the action's ResourceParameterId through
 * the session's cached data reader. The selection command replaces the profile through a dialog,
 * and Save writes its Id back. A Prerequisite rule on RecordingProfileTitle reports an error while
 * no profile is set.
 */
using System.Drawing;
using Garvanex.Data.Localization;
using System.Linq.Expressions;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

#nullable enable

namespace Garvanex.Shell.Views.DetailViews.Action
{
	public class ActivateRecordingProfileActionDetailViewModel : ActionDetailViewModel
	{
		private IResource? _recordingProfile;


		public ActivateRecordingProfileActionDetailViewModel( ActionTypes actionTypes )
			: base( actionTypes, UseOption.Enforced )
		{
			RegisterProperty( (ActivateRecordingProfileActionDetailViewModel x) => x.RecordingProfileTitle );
			RegisterProperty( (ActivateRecordingProfileActionDetailViewModel x) => x.RecordingProfileImage );

			ChangeRecordingProfileCommand = new HardCommand( ExecuteChangeRecordingProfileCommand );

			AddValidationRule( () => RecordingProfileTitle, () => this, 
				x => x.RecordingProfile != null, 
				x => Resources.ActivateRecordingProfileActionDetailViewModel_RecordingProfileField_Error, ValidationSeverity.Prerequisite );
		}

		public ICommand ChangeRecordingProfileCommand { get; private set; }

		public IResource? RecordingProfile
		{
			get => _recordingProfile;
			set => SetProperty2( ref _recordingProfile, value );
		}

		public Image? RecordingProfileImage => _recordingProfile is { } resource
			? ImageHelper.GetImage16( resource )
			: null;

		public string RecordingProfileTitle => _recordingProfile is not null
			? _recordingProfile.GetDisplayTitle()
			: Resources.None;

		private void ExecuteChangeRecordingProfileCommand()
		{
			IResource? tempRecordingProfile = null;
			// Selection starts from null rather than from the current profile. If
			// SelectRecordingProfile returns false, the existing profile stays.
			if( !Views.Common.Utils.SelectRecordingProfile( ref tempRecordingProfile ) )
				return;

			RecordingProfile = tempRecordingProfile;
		}

		public override void Load( ICSObject resource, ObjectResult response )
		{
			var action = (CentralServer.Action)resource;
			// An existing action of another type is ignored and nothing is loaded. A new action is
			// loaded whatever its type.
			if( !resource.IsNew() && action.ActionType != MyActionType )
				return;

			base.Load( resource, response );

			// A parameter id of 0, or a new action of another type, leaves no profile, so the
			// title reads Resources.None and the validation rule fails.
			_recordingProfile = action.ActionType == MyActionType && action.ResourceParameterId != 0
				? Globals.CurrentSession.DataReader.GetCachedItem<Resource>( action.ResourceParameterId )
				: null;

			TrackChanges( () => _recordingProfile );
			ResetChanges();
			UpdateState();
		}

		public override void Save( ICSObject resource, UpdateRequest request )
		{
			// RecordingProfile must be set by this point, because the null-forgiving access below
			// throws on null.
			base.Save( resource, request );

			( (CentralServer.Action)resource ).ResourceParameterId = RecordingProfile!.Id;
		}

		protected override string GenerateTitle() =>
			string.Format( Resources.ActivateRecordingProfileActionDetailViewModel_GenerateTitle_Format, GetTarget()?.Title, MyActionType.GetDisplayName(), RecordingProfileTitle );
	}
}
