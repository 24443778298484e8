/*
 * Shows and edits an action that stops audio output, with the layout built by its designer part.
 * Once a view model is attached, OnViewModelBinding binds the action-type box to the parent action
 * view model and binds the title and target boxes to this view's own view model. The action-type
 * and target buttons run commands, and an error manager is registered for that view model.
 */
namespace Garvanex.Shell.Views.DetailViews.Action
{
    using System;
    using System.Windows.Forms;
    using Garvanex.Controls.Controls;
    using Garvanex.Controls.Editors.CustomIconTextEdit;
    using Garvanex.Controls.Helpers;
    using Garvanex.Infrastructure.Utililities;
    using Garvanex.Shell.Helpers;
    using Garvanex.Shell.Properties;
    using Garvanex.Views;
    using CentralServer;

    public partial class StopAudioOutputActionDetailView : DetailView
    {
        public StopAudioOutputActionDetailView()
        {
            this.InitializeComponent();
            (((CustomIconTextEditControl)this._actionType.GarvanexIconTextEditButton.IconTextEdit).Properties as DevExpress.XtraEditors.Repository.RepositoryItemTextEdit).NullValuePrompt = Resources.ActionDetailView_BindViewModel_NullValuePrompt;
            this.ViewModelBinding += this.OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // These casts throw if the view model is not a StopAudioOutputActionDetailViewModel or
            // its parent is not an ActionViewModel.
            var viewModel = (StopAudioOutputActionDetailViewModel)this.ViewModel;
            // The action type belongs to the parent view model and is displayed through the enum
            // display-name formatter.
            this.ControlBindings.AddBinding(
                this._actionType.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                (ActionViewModel)viewModel.ParentViewModel,
                x => x.ActionType,
                x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
            this.ControlBindings.AddCommandBinding(this._actionType.GarvanexIconTextEditButton.SimpleButton, ((ActionViewModel)viewModel.ParentViewModel).SelectActionTypeCommand);
            this.ControlBindings.AddBinding(this._title.TextEdit, x => x.Text, viewModel, x => x.Title);
            this.ControlBindings.BindResourceId(this._target.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.TargetId);
            this.ControlBindings.AddCommandBinding(this._target.GarvanexIconTextEditButton.SimpleButton, viewModel.ChangeTargetCommand);

            this.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }
    }
}
