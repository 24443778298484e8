/*
 * Builds the three shared event editors and, on binding, wires them to an EventDetailViewModel and
 * to its parent dialog model. The type box shows the parent's EventType and changes it by command.
 * The title edits the page's Title, and the source box shows SourceId and changes it by command.
 * Subclasses add their own editors after these and bind them in their own handlers through the
 * same ControlBindings. Unbinding clears all of those bindings at once.
 */
using System;
using System.Drawing;
using Garvanex.Controls.UserControls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// The detail page every event type shares: the type (chosen on the event dialog), the title
    /// and the source. The pages of the event types whose parameters the client does not edit are
    /// this page under their own names.
    /// </summary>
    public class DefaultEventDetailView : EditorPageView
    {
        private readonly GarvanexIconEditBox _eventType;
        private readonly GarvanexTextBox _title;
        private readonly GarvanexIconEditBox _source;

        public DefaultEventDetailView()
        {
            // Both icon boxes are read-only, so their values change only through the button
            // commands bound to them. Editor widths are capped at 380.
            _eventType = AddEditor(new GarvanexIconEditBox { Name = "_eventType", Caption = Resources.EventDetailView_EventType_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            // The prompt shows while no event type has been chosen yet.
            _eventType.IconTextEditProperties.NullValuePrompt = Resources.EventDetailView_BindViewModel_NullValuePrompt;
            _title = AddEditor(new GarvanexTextBox { Name = "_title", Caption = Resources.EventDetailView_Title_Caption, EditMaximumSize = new Size(380, 0) });
            _source = AddEditor(new GarvanexIconEditBox { Name = "_source", Caption = Resources.EventDetailView_Source_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += (sender, e) => ControlBindings.Clear();
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (EventDetailViewModel)ViewModel;
            // The event type is bound to the parent dialog model, not to this page, because the
            // dialog picks the page from it. The box shows the enum's display name.
            ControlBindings.AddBinding(_eventType.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel.ParentViewModel, x => x.EventType,
                x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
            // The type button runs the parent's selection command.
            ControlBindings.AddCommandBinding(_eventType.GarvanexIconTextEditButton.SimpleButton, viewModel.ParentViewModel.SelectEventTypeCommand);
            ControlBindings.AddBinding(_title.TextEdit, x => x.Text, viewModel, x => x.Title);
            ControlBindings.BindResourceId(_source.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.SourceId);
            ControlBindings.AddCommandBinding(_source.GarvanexIconTextEditButton.SimpleButton, viewModel.ChangeSourceCommand);
            // Validation messages about SourceId use this editor's caption as the field name.
            viewModel.FieldNames[nameof(viewModel.SourceId)] = _source.Caption;
            // Shows the page model's validation errors on this view.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }
    }
}
