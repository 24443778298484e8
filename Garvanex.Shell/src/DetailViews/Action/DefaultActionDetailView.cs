/*
 * Builds the three editors every action page shares and binds them when a view model arrives. The
 * type is bound to the parent ActionViewModel; the title and target are bound to the page's own
 * ActionDetailViewModel. Derived pages subscribe their binding handlers in their own constructors,
 * which run after this one, so this handler fires first and the shared fields bind before the
 * page-specific ones. Unbinding clears every binding, including those the derived pages
 * registered.
 */
using System;
using System.Drawing;
using Garvanex.Controls.UserControls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// The detail page every action type shares: the type (chosen on the action dialog), the title
    /// and the target. The pages of the action types whose parameters the client does not edit are
    /// this page under their own names.
    /// </summary>
    public class DefaultActionDetailView : EditorPageView
    {
        private readonly GarvanexIconEditBox _actionType;
        private readonly GarvanexTextBox _title;
        private readonly GarvanexIconEditBox _target;

        public DefaultActionDetailView()
        {
            // The type and target editors are read-only; they change only through the command
            // buttons bound below.
            _actionType = AddEditor(new GarvanexIconEditBox { Name = "_actionType", Caption = Resources.ActionDetailView_ActionType_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            _actionType.IconTextEditProperties.NullValuePrompt = Resources.ActionDetailView_BindViewModel_NullValuePrompt;
            _title = AddEditor(new GarvanexTextBox { Name = "_title", Caption = Resources.ActionDetailView_Title_Caption, EditMaximumSize = new Size(380, 0) });
            _target = AddEditor(new GarvanexIconEditBox { Name = "_target", Caption = Resources.ActionDetailView_Target_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += (sender, e) => ControlBindings.Clear();
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Every page built on this base must receive an ActionDetailViewModel; the cast throws
            // otherwise.
            var viewModel = (ActionDetailViewModel)ViewModel;
            // The type editor shows the enum's display name through EnumDisplayNameFormatter
            // rather than the raw value.
            ControlBindings.AddBinding(_actionType.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel.ParentViewModel, x => x.ActionType,
                x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
            ControlBindings.AddCommandBinding(_actionType.GarvanexIconTextEditButton.SimpleButton, viewModel.ParentViewModel.SelectActionTypeCommand);
            ControlBindings.AddBinding(_title.TextEdit, x => x.Text, viewModel, x => x.Title);
            ControlBindings.BindResourceId(_target.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.TargetId);
            ControlBindings.AddCommandBinding(_target.GarvanexIconTextEditButton.SimpleButton, viewModel.ChangeTargetCommand);
            viewModel.FieldNames[nameof(viewModel.TargetId)] = _target.Caption;
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }
    }
}
