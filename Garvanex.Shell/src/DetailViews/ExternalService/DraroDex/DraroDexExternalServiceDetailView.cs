/*
 * Lays out seven editors in a one-column table docked to the top. On ViewModelBinding they are
 * tied to a DraroDexExternalServiceDetailViewModel. Each binding pushes every change to the view
 * model as it happens. The password box binds to viewModel.Password rather than to a string
 * property, so its value goes through that object's EditValue. Only Title, Host and Port get field
 * captions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex
{
    /// <summary>
    /// Details page of a DraroDex service: its title, whether it is used, and where and as whom the
    /// central server reaches it.
    /// </summary>
    public class DraroDexExternalServiceDetailView : DetailView
    {
        private readonly GarvanexTableLayoutPanel _table;
        private readonly GarvanexTextBox _title;
        private readonly GarvanexCheckBox _isEnabled;
        private readonly GarvanexTextBox _host;
        private readonly GarvanexTextBox _port;
        private readonly GarvanexCheckBox _isHttps;
        private readonly GarvanexTextBox _username;
        private readonly GarvanexTextBox _password;

        public DraroDexExternalServiceDetailView()
        {
            Name = "DraroDexExternalServiceDetailView";
            _title = NewTextBox("_title", Resources.ResourceView_TitleColumn_Caption);
            _isEnabled = new GarvanexCheckBox { Name = "_isEnabled" };
            _isEnabled.CheckEditProperties.Caption = Resources.Bool_Enabled;
            _host = NewTextBox("_host", Resources.NetworkPageDetailView_Host);
            _port = NewTextBox("_port", Resources.NetworkPageDetailView_Port);
            _isHttps = new GarvanexCheckBox { Name = "_isHttps" };
            _isHttps.CheckEditProperties.Caption = "HTTPS";
            _username = NewTextBox("_username", Resources.NetworkPageDetailView_Username);
            _password = NewTextBox("_password", Resources.DeviceParametersView_Password_Caption);
            // Characters typed in the password box show as asterisks.
            _password.TextEdit.Properties.PasswordChar = '*';

            _table = new GarvanexTableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
            // The order of this array is the top-to-bottom order on the page, because each control
            // takes the next row of the one-column table.
            foreach (Control control in new Control[] { _title, _isEnabled, _host, _port, _isHttps, _username, _password })
            {
                control.Dock = DockStyle.Top;
                control.AutoSize = true;
                _table.Controls.Add(control);
            }
            Controls.Add(_table);

            ViewModelBinding += OnViewModelBinding;
        }

        /// <summary>
        /// Every text box is capped at a width of 380.
        /// </summary>
        private static GarvanexTextBox NewTextBox(string name, string caption)
        {
            return new GarvanexTextBox { Name = name, Caption = caption, EditMaximumSize = new Size(380, 0) };
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // This cast throws InvalidCastException if the page is bound to any other view model
            // type.
            var viewModel = (DraroDexExternalServiceDetailViewModel)ViewModel;
            ControlBindings.AddBinding(_title.TextEdit, x => x.EditValue, viewModel, x => x.Title, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // The check box's EditValue feeds IsEnabled directly, so a click updates the view
            // model at once.
            ControlBindings.AddBinding(_isEnabled.CheckEdit, x => x.EditValue, viewModel, x => x.IsEnabled, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_host.TextEdit, x => x.EditValue, viewModel, x => x.Host, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_port.TextEdit, x => x.EditValue, viewModel, x => x.Port, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_isHttps.CheckEdit, x => x.EditValue, viewModel, x => x.IsHttps, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_username.TextEdit, x => x.EditValue, viewModel, x => x.Username, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // Left empty, the stored password is kept.
            ControlBindings.AddBinding(_password.TextEdit, x => x.EditValue, viewModel.Password, x => x.EditValue, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

            // Only Title, Host and Port are mapped from property names to on-screen captions. The
            // other fields get no entry.
            viewModel.FieldNames[nameof(DraroDexExternalServiceDetailViewModel.Title)] = _title.Caption;
            viewModel.FieldNames[nameof(DraroDexExternalServiceDetailViewModel.Host)] = _host.Caption;
            viewModel.FieldNames[nameof(DraroDexExternalServiceDetailViewModel.Port)] = _port.Caption;
            // Reports the view model's property errors on this view.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }
    }
}
