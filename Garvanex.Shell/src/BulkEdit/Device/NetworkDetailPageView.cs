/*
 * Connects the network page of the device bulk-edit view to its view model. The constructor builds
 * the controls and subscribes to ViewModelBinding. When that event fires, the handler casts the
 * view model and binds each editor to one property in three ways: EditValue is two-way with Value,
 * Enabled follows IsEditable, and IsChanged flows one way from model to editor. The password
 * control binds only its checkbox and first text box. An error manager is then registered over the
 * whole view model.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.BulkEdit;
using Garvanex.Shell.Views.BulkEdit.Device;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.BulkEdit.Device;

/// <summary>
/// View of the network page of device bulk edit.
/// </summary>
public partial class NetworkDetailPageView : DetailPageView
{
    /// \brief Constructs a new instance of the <see cref="T:Garvanex.Shell.Views.BulkEdit.Device.NetworkDetailPageView" /> class.
    /// 
    public NetworkDetailPageView()
    {
        InitializeComponent();
        // The page brings its own scrollable container, so the base page's empty one is hidden
        // rather than left covering it.
        ScrollableControl.Visible = false;

        // The cast in the binding handler relies on this type: if ViewModel holds anything other
        // than a NetworkPageDetailViewModel, that cast throws InvalidCastException.
        ViewModelType = typeof(NetworkPageDetailViewModel);
        ViewModelBinding += NetworkPageDetailView_ViewModelBinding;
    }

    private void NetworkPageDetailView_ViewModelBinding(object sender, EventArgs e)
    {
        var viewModel = (NetworkPageDetailViewModel)ViewModel;

        // Stores the port editor's on-screen caption in Port's FieldNames under the "Value" key,
        // before any binding is made.
        viewModel.Port.FieldNames["Value"] = _port.Caption;
        // DataSourceUpdateMode.OnPropertyChanged pushes every edit into Host.Value right away,
        // rather than waiting for validation or focus loss. Host, Port, SecureConnection and
        // Username all get the same three bindings.
        ControlBindings.AddBinding(_host.Edit, x => x.EditValue, viewModel.Host, x => x.Value, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddBinding(_host.Edit, x => x.Enabled, viewModel.Host, x => x.IsEditable, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddOneWayBinding(_host.Edit, x => x.IsChanged, viewModel.Host, x => x.IsChanged, null);

        ControlBindings.AddBinding(_port.Edit, x => x.EditValue, viewModel.Port, x => x.Value, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddBinding(_port.Edit, x => x.Enabled, viewModel.Port, x => x.IsEditable, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddOneWayBinding(_port.Edit, x => x.IsChanged, viewModel.Port, v => v.IsChanged, null);

        ControlBindings.AddBinding(_secureConnection.Edit, x => x.EditValue, viewModel.SecureConnection, x => x.Value, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddBinding(_secureConnection.Edit, x => x.Enabled, viewModel.SecureConnection, x => x.IsEditable, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddOneWayBinding(_secureConnection.Edit, x => x.IsChanged, viewModel.SecureConnection, x => x.IsChanged, null);

        ControlBindings.AddBinding(_username.Edit, x => x.EditValue, viewModel.Username, x => x.Value, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddBinding(_username.Edit, x => x.Enabled, viewModel.Username, x => x.IsEditable, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddOneWayBinding(_username.Edit, x => x.IsChanged, viewModel.Username, x => x.IsChanged, null);

        // The password checkbox has no Enabled binding, unlike the other fields.
        ControlBindings.AddBinding(_password.CheckEdit, x => x.EditValue, viewModel.PasswordBlock.IsPasswordSet, x => x.Value, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddOneWayBinding(_password.CheckEdit, x => x.IsChanged, viewModel.PasswordBlock.IsPasswordSet, x => x.IsChanged, null);

        // Only the first text box is bound to Password1. The designer turns re-entry off with
        // IsReenterPasswordEnabled = false, so the second box is not used here.
        ControlBindings.AddBinding(_password.TextEdit, x => x.EditValue, viewModel.PasswordBlock.Password1, x => x.Value, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
        ControlBindings.AddOneWayBinding(_password.TextEdit, x => x.IsChanged, viewModel.PasswordBlock.Password1, x => x.IsChanged, null);

        // Registered after all bindings. Its DataSource is the whole view model rather than a
        // single property.
        ControlBindings.Register(new DxPropertyErrorManager(this)
        {
            DataSource = ViewModel
        });
    }
}
