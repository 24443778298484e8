/*
 * Builds a settings form of captioned edits stacked in one table column and connects them to an
 * InnerRangeIntegritiConfigViewModel. The constructor builds the controls, names the view model
 * type and subscribes to the base view's bind and unbind events. On bind, each edit's EditValue is
 * linked to a view model property, the captions are copied into the view model's FieldNames map,
 * and an error manager is registered. On unbind, ControlBindings is cleared, and it is the only
 * state the two handlers share.
 */
using Garvanex.Controls.BaseUserControls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Infrastructure.Bindings;
using System;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.InnerRangeIntegriti
{
    /// <summary>
    /// Settings view for the access-control link; it holds no state of its own and pushes every
    /// field through bindings to the view model.
    /// </summary>
    public class InnerRangeIntegitiConfigView : GarvanexXtraView
    {
        public InnerRangeIntegitiConfigView()
        {
            // This runs before the handlers are attached, so the control fields already exist when
            // View_ViewModelBinding reads them.
            InitializeComponent();
            // The base view uses this type to create or accept the view model before
            // ViewModelBinding fires.
            ViewModelType = typeof(InnerRangeIntegritiConfigViewModel);
            ViewModelBinding += View_ViewModelBinding;
            ViewModelUnbinding += View_ViewModelUnbinding;
        }

        private void View_ViewModelBinding(object sender, EventArgs e)
        {
            // A view model of another type makes this cast throw InvalidCastException. A null
            // ViewModel passes the cast but fails at the first member access below.
            var viewModel = (InnerRangeIntegritiConfigViewModel)ViewModel;

            ControlBindings.AddBinding(_host.Edit, x => x.EditValue, viewModel, x => x.Host);
            ControlBindings.AddBinding(_port.Edit, x => x.EditValue, viewModel, x => x.Port);
            ControlBindings.AddBinding(_username.Edit, x => x.EditValue, viewModel, x => x.Username);

            // The password is bound through PasswordBlock rather than the view model directly, and
            // has no FieldNames entry, so errors on it are not captured by the captions mapping
            // below.
            ControlBindings.AddBinding(_password.CheckEdit, x => x.EditValue, viewModel.PasswordBlock, x => x.IsPasswordSet.Value);
            // Only the first text edit is bound, because InitializeComponent sets
            // IsReenterPasswordEnabled to false.
            ControlBindings.AddBinding(_password.TextEdit, x => x.EditValue, viewModel.PasswordBlock, x => x.Password1.Value);

            // The _passPrefix edit feeds PathPrefix, and its caption is stored under the same
            // "PathPrefix" key below.
            ControlBindings.AddBinding(_passPrefix.Edit, x => x.EditValue, viewModel, x => x.PathPrefix);
            ControlBindings.AddBinding(_apiKey.Edit, x => x.EditValue, viewModel, x => x.ApiKey);

            ControlBindings.AddBinding(_connectionTimeout.Edit, x => x.EditValue, viewModel, x => x.ConnectionTimeout);
            ControlBindings.AddBinding(_tempUnlockTime.Edit, x => x.EditValue, viewModel, x => x.TempUnlockTime);

            // The checkbox's checked state goes to the Secure property.
            ControlBindings.AddBinding(_https.Edit, x => x.EditValue, viewModel, x => x.Secure);

            // FieldNames keys must match the view model property names exactly, so validation
            // messages can quote the on-screen caption; renaming a property without updating its
            // key leaves that message without a caption.
            viewModel.FieldNames["Host"] = _host.Caption;
            viewModel.FieldNames["Port"] = _port.Caption;
            viewModel.FieldNames["Username"] = _username.Caption;
            viewModel.FieldNames["PathPrefix"] = _passPrefix.Caption;
            viewModel.FieldNames["ApiKey"] = _apiKey.Caption;
            viewModel.FieldNames["ConnectionTimeout"] = _connectionTimeout.Caption;
            viewModel.FieldNames["TempUnlockTime"] = _tempUnlockTime.Caption;
            viewModel.FieldNames["Secure"] = _https.Caption;

            // Registered after the bindings and captions so the error manager reads a view model
            // that is already wired; it shows each property's error next to its control.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }

        private void View_ViewModelUnbinding(object sender, EventArgs e)
        {
            // Clearing here drops every binding and the error manager together, so a later bind
            // starts fresh instead of stacking handlers on the old view model.
            ControlBindings.Clear();
        }

        /// <summary>
        /// Disposes the components container only when it exists and disposal comes from code, then
        /// lets the base class dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every properties object enters BeginInit and layout is suspended before values are set,
        /// then all are ended and resumed together. Text, sizes and positions come from the
        /// resource file through ApplyResources, keyed by control name. Rows follow the Add indices
        /// rather than the Add order: host, port, username, password, prefix, API key, connection
        /// timeout, unlock time and HTTPS take rows 0 to 8.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InnerRangeIntegitiConfigView));
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._tempUnlockTime = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._connectionTimeout = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._host = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._port = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._username = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._password = new Garvanex.Controls.UserControls.GarvanexCheckedPasswordBox2();
            this._https = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            this._apiKey = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._passPrefix = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tempUnlockTime.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._connectionTimeout.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._host.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._port.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._username.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit1Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit2Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._https.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apiKey.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._passPrefix.TextEditProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.BackColor = System.Drawing.Color.Transparent;
            this._table.Controls.Add(this._passPrefix, 0, 4);
            this._table.Controls.Add(this._apiKey, 0, 5);
            this._table.Controls.Add(this._https, 0, 8);
            this._table.Controls.Add(this._tempUnlockTime, 0, 7);
            this._table.Controls.Add(this._connectionTimeout, 0, 6);
            this._table.Controls.Add(this._host, 0, 0);
            this._table.Controls.Add(this._port, 0, 1);
            this._table.Controls.Add(this._username, 0, 2);
            this._table.Controls.Add(this._password, 0, 3);
            this._table.LineColor = System.Drawing.Color.Empty;
            this._table.LineWidth = 0F;
            this._table.Name = "_table";
            // 
            // _tempUnlockTime
            // 
            resources.ApplyResources(this._tempUnlockTime, "_tempUnlockTime");
            this._tempUnlockTime.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._tempUnlockTime.Name = "_tempUnlockTime";
            // 
            // _connectionTimeout
            // 
            resources.ApplyResources(this._connectionTimeout, "_connectionTimeout");
            this._connectionTimeout.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._connectionTimeout.Name = "_connectionTimeout";
            // 
            // _host
            // 
            resources.ApplyResources(this._host, "_host");
            this._host.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._host.Name = "_host";
            // 
            // _port
            // 
            resources.ApplyResources(this._port, "_port");
            this._port.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._port.Name = "_port";
            // 
            // _username
            // 
            resources.ApplyResources(this._username, "_username");
            this._username.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._username.Name = "_username";
            // 
            // _password
            // 
            resources.ApplyResources(this._password, "_password");
            this._password.CheckEditProperties.Caption = resources.GetString("_password.CheckEditProperties.Caption");
            this._password.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._password.IsDescriptionVisible = true;
            this._password.IsPanelAutoDisabled = false;
            this._password.IsReenterPasswordEnabled = false;
            this._password.Name = "_password";
            this._password.TextEdit1Properties.UseChangedBackColor = true;
            this._password.TextEdit2Properties.UseChangedBackColor = true;
            // 
            // _https
            // 
            resources.ApplyResources(this._https, "_https");
            this._https.Checked = false;
            this._https.CheckEditProperties.Caption = resources.GetString("_https.CheckEditProperties.Caption");
            this._https.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            this._https.IsDescriptionVisible = true;
            this._https.Name = "_https";
            // 
            // _apiKey
            // 
            resources.ApplyResources(this._apiKey, "_apiKey");
            this._apiKey.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._apiKey.Name = "_apiKey";
            // 
            // _passPrefix
            // 
            resources.ApplyResources(this._passPrefix, "_passPrefix");
            this._passPrefix.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._passPrefix.Name = "_passPrefix";
            // 
            // InnerRangeIntegitiConfigView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._table);
            this.Name = "InnerRangeIntegitiConfigView";
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tempUnlockTime.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._connectionTimeout.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._host.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._port.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._username.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit1Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit2Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._https.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apiKey.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._passPrefix.TextEditProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// This is null-checked in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexTextBox _host;
        private Garvanex.Controls.UserControls.GarvanexTextBox _port;
        private Garvanex.Controls.UserControls.GarvanexTextBox _username;
        /// <summary>
        /// Combines a check edit with two text edits. The check state and the first text edit are
        /// bound to PasswordBlock.
        /// </summary>
        private Garvanex.Controls.UserControls.GarvanexCheckedPasswordBox2 _password;
        private Garvanex.Controls.UserControls.GarvanexTextBox _connectionTimeout;
        private Garvanex.Controls.UserControls.GarvanexTextBox _tempUnlockTime;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _https;
        private Garvanex.Controls.UserControls.GarvanexTextBox _passPrefix;
        private Garvanex.Controls.UserControls.GarvanexTextBox _apiKey;
    }

}
