/*
 * Binds the controls laid out by InitializeComponent to an
 * ActivateRecordingProfileActionDetailViewModel once one is attached. The action type box edits
 * ActionType on the parent ActionViewModel, shown through the enum display-name formatter, and its
 * button runs the parent's SelectActionTypeCommand. Title, target and recording profile bind to
 * the detail view model itself. The recording profile box is one-way: its text and icon come from
 * computed view model properties, and only its button changes the profile.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;

#nullable enable

namespace Garvanex.Shell.Views.DetailViews.Action
{
	public partial class ActivateRecordingProfileActionDetailView : DetailView
	{
		public ActivateRecordingProfileActionDetailView()
		{
			InitializeComponent();

			// Localize null value prompt in the iconTextEdit
			_actionType.GarvanexIconTextEditButton.IconTextEdit.Properties.NullValuePrompt = Resources.ActionDetailView_BindViewModel_NullValuePrompt;

			// Binding waits for the ViewModelBinding event. The handler casts ViewModel and
			// ParentViewModel without checks, so both must be of the expected types when it fires.
			ViewModelBinding += OnViewModelBinding;
		}

		private void OnViewModelBinding(object? sender, EventArgs e)
		{
			var vm = (ActivateRecordingProfileActionDetailViewModel)ViewModel!;

			// action type 
			ControlBindings.AddBinding(_actionType.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue,
				(ActionViewModel)vm.ParentViewModel!, x => x.ActionType, x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter), dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddCommandBinding(_actionType.GarvanexIconTextEditButton.SimpleButton, ((ActionViewModel)vm.ParentViewModel!).SelectActionTypeCommand, isOneTimeCommand: true);

			// Title box - same as ActionDetailView_BindViewModel
			ControlBindings.AddBinding(_title.TextEdit, x => x.Text, vm, x => x.Title, DataSourceUpdateMode.OnPropertyChanged);

			// Title for the Target
			ControlBindings.BindResourceId( _target.GarvanexIconTextEditButton.IconTextEdit, vm, x => x.TargetId );
			ControlBindings.AddCommandBinding( _target.GarvanexIconTextEditButton.SimpleButton, vm.ChangeTargetCommand, isOneTimeCommand: true );

			// recording profile 
			ControlBindings.AddOneWayBinding(_recordingProfile.GarvanexIconTextEditButton.IconTextEdit, x => x.Text, vm, x => x.RecordingProfileTitle);
			// Both one-way bindings read derived properties, so until a profile is chosen the box
			// shows Resources.None and no icon.
			ControlBindings.AddOneWayBinding(_recordingProfile.GarvanexIconTextEditButton.IconTextEdit, x => x.Image, vm, x => x.RecordingProfileImage);
			ControlBindings.AddCommandBinding(_recordingProfile.GarvanexIconTextEditButton.SimpleButton, vm.ChangeRecordingProfileCommand, isOneTimeCommand: true);
		}
	}
}
