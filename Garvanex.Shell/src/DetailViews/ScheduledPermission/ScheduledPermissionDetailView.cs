/*
 * Builds the scheduled-permission editor page: a recipient picker, a resource picker, start and
 * end date-time boxes and an auto-delete check box. It binds them when a view model is bound. The
 * two pickers are read-only boxes whose buttons run the view model's select commands, so their ids
 * change only through those commands. The dates bind to the Value of the view model's
 * StartDateTime and EndDateTime objects. Unbinding clears every binding, so the next bind starts
 * from none.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.ScheduledPermission
{
    /// <summary>
    /// Details page of a scheduled permission: who gets it, on what, from when to when, and whether
    /// it is removed once it has run out.
    /// </summary>
    public class ScheduledPermissionDetailView : EditorPageView
    {
        private readonly GarvanexIconEditBox _recipient;
        private readonly GarvanexIconEditBox _resource;
        private readonly GarvanexDateTimeEdit _start;
        private readonly GarvanexDateTimeEdit _end;
        private readonly GarvanexCheckBox _autoDelete;

        public ScheduledPermissionDetailView()
        {
            // Read-only with a visible button: typing is blocked, and the button is the way to
            // choose.
            _recipient = AddEditor(new GarvanexIconEditBox { Name = "_recipient", Caption = Resources.ScheduledPermissionsTableView_RecipientColumn, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            _resource = AddEditor(new GarvanexIconEditBox { Name = "_resource", Caption = Resources.TableColumn_Resource, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            _start = AddDateTimeEdit();
            _end = AddDateTimeEdit();
            _autoDelete = AddCheckBox(Resources.ScheduledPermissionDetailView_AutoDelete_Caption);
            ViewModelBinding += OnViewModelBinding;
            // Clears the bindings made in OnViewModelBinding, so each bind starts from none.
            ViewModelUnbinding += (sender, e) => ControlBindings.Clear();
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (ScheduledPermissionDetailViewModel)ViewModel;
            // BindResourceId shows the object for the id in the icon box. The button next to it
            // runs the select command that changes the id.
            ControlBindings.BindResourceId(_recipient.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.RecipientId);
            ControlBindings.AddCommandBinding(_recipient.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectRecipientCommand);
            ControlBindings.BindResourceId(_resource.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.ResourceId);
            ControlBindings.AddCommandBinding(_resource.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectResourceCommand);
            // Bound to StartDateTime.Value rather than to the view model, and written back on each
            // change.
            ControlBindings.AddBinding(_start, x => x.EditValue, viewModel.StartDateTime, x => x.Value, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_end, x => x.EditValue, viewModel.EndDateTime, x => x.Value, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_autoDelete.CheckEdit, x => x.EditValue, viewModel, x => x.AutoDelete, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // Only the two pickers get caption names; the dates and the check box do not.
            viewModel.FieldNames[nameof(viewModel.RecipientId)] = _recipient.Caption;
            viewModel.FieldNames[nameof(viewModel.ResourceId)] = _resource.Caption;
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }
    }
}
