/*
 * Shows a network device's host, port, login name and password settings. The constructor builds
 * four boxes in a one-column table, and OnViewModelBinding binds them to a
 * NetworkPageDetailViewModel, converting the port between text and int. The password box is driven
 * by IsSetPassword and IsNew. Its check box sets IsSetPassword, its field is enabled only while
 * that is set, and its description says whether a password is being set, will be new, or stays
 * unchanged.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    /// <summary>
    /// Network page of the device dialog: host, port, login name and the password box, whose check
    /// box decides whether a new password is stored.
    /// </summary>
    public class NetworkPageDetailView : DetailView
    {
        private readonly GarvanexTableLayoutPanel _table;
        private readonly GarvanexTextBox _host;
        private readonly GarvanexTextBox _port;
        private readonly GarvanexTextBox _username;
        /// <summary>
        /// Check box plus password field; the check box stands for IsSetPassword.
        /// </summary>
        private readonly GarvanexCheckedPasswordBox2 _password;

        public NetworkPageDetailView()
        {
            Name = "NetworkPageDetailView";

            // Each edit box is capped at 380 wide; the same cap is used for the other boxes.
            _host = new GarvanexTextBox { Name = "_host", Caption = Resources.NetworkPageDetailView_Host, EditMaximumSize = new System.Drawing.Size(380, 0) };
            _port = new GarvanexTextBox { Name = "_port", Caption = Resources.NetworkPageDetailView_Port, EditMaximumSize = new System.Drawing.Size(380, 0) };
            _username = new GarvanexTextBox { Name = "_username", Caption = Resources.NetworkPageDetailView_Username, EditMaximumSize = new System.Drawing.Size(380, 0) };
            // A single password field with no re-entry box, and a description line shown under it.
            _password = new GarvanexCheckedPasswordBox2
            {
                Name = "_password",
                EditMaximumSize = new System.Drawing.Size(380, 0),
                IsDescriptionVisible = true,
                IsPanelAutoDisabled = false,
                IsReenterPasswordEnabled = false
            };
            _password.CheckEditProperties.Caption = Resources.NetworkPageDetailView_SetPassword;

            _table = new GarvanexTableLayoutPanel
            {
                Name = "_table",
                Dock = DockStyle.Top,
                AutoSize = true,
                ColumnCount = 1
            };
            // Controls are added without a cell, so rows follow this order: host, port, username,
            // password.
            foreach (Control control in new Control[] { _host, _port, _username, _password })
            {
                control.Dock = DockStyle.Top;
                control.AutoSize = true;
                _table.Controls.Add(control);
            }
            Controls.Add(_table);

            // Bindings need the view model, so they are made when it is attached. It must be a
            // NetworkPageDetailViewModel, or the cast throws.
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (NetworkPageDetailViewModel)ViewModel;

            ControlBindings.AddBinding(_host.TextEdit, x => x.EditValue, viewModel, x => x.Host, DataSourceUpdateMode.OnPropertyChanged);
            // Into the view model, text that is not an int becomes 0, so "80a" or an empty box
            // gives Port 0. Out of it, the int is shown as it is.
            ControlBindings.AddBinding(_port.TextEdit, x => x.EditValue, viewModel, x => x.Port,
                x => (object)x, x => int.TryParse(Convert.ToString(x), out var port) ? port : 0, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_username.TextEdit, x => x.EditValue, viewModel, x => x.Username, DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddBinding(_password.CheckEdit, x => x.Checked, viewModel, x => x.IsSetPassword);

            // A new device always gets a password, so its check box cannot be cleared.
            ControlBindings.AddActionBinding(_password.CheckEdit, viewModel, x => x.IsNew,
                (edit, model) => edit.Properties.ReadOnly = model.IsNew);
            // The same texts as the address page of URL-based devices.
            ControlBindings.AddActionBinding(_password, viewModel, x => x.IsSetPassword,
                (box, model) => box.DescriptionLabel.Text = model.IsSetPassword ? Resources.UriPageDetailView_DescriptionLabel_IsSetPassword :
                    model.IsNew ? Resources.NetworkPageDetailView_DescriptionLabel_IsNewPassword :
                    Resources.NetworkPageDetailView_DescriptionLabel_PasswordNotChanged);
            // Read once at binding: a new device gets the Set caption and an existing one the New
            // caption. The caption does not follow later changes of IsNew.
            _password.Caption = viewModel.IsNew
                ? Resources.NetworkPageDetailView_Passwordbox_Caption_Set
                : Resources.NetworkPageDetailView_Passwordbox_Caption_New;

            // The password reaches the view model on every keystroke.
            ControlBindings.AddBinding(_password.TextEdit, x => x.EditValue, viewModel, x => x.Password, DataSourceUpdateMode.OnPropertyChanged);
            // The field is disabled while IsSetPassword is false, so no password is typed while
            // the check box says none is stored.
            ControlBindings.AddOneWayBinding(_password.TextEdit, x => x.Enabled, viewModel, x => x.IsSetPassword);

            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
            viewModel.FieldNames[nameof(viewModel.Host)] = _host.Caption;
            viewModel.FieldNames[nameof(viewModel.Port)] = _port.Caption;
            // Errors on Password2 are named with the password box's caption, which is why this
            // comes after that caption is set above.
            viewModel.FieldNames[nameof(viewModel.Password2)] = _password.Caption;
        }
    }
}
