using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.BaseUserControls;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Pages.DeviceParameters
{
    public partial class DeviceParametersView
    {
        private readonly DevExpress.Utils.ImageCollection _portImages;

        #region GarvanexFields [Private]

        private System.ComponentModel.IContainer components = null;
        private GarvanexScrollableControl _scrollable;
        private GarvanexTableLayoutPanel _tableLayout;
        private GarvanexFlowLayoutPanel _commandFlowLayout;
        private GarvanexSimpleButton _cancelButton;
        private GarvanexSimpleButton _applyButton;
        private GarvanexLine _botomLine;
        private GarvanexTableLayoutPanel _innerTableLayout;
        private GarvanexIconEditBox _server;
        private GarvanexTextBox _deviceName;
        private GarvanexTextBox _host;
        private GarvanexIconEditBox _port;
        private GarvanexTextBox _username;
        private GarvanexTextBox _password;
        private GarvanexIconEditBox _model;
        private GarvanexCheckBox _secureConnection;

        #endregion

        #region Methods [Protected]

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceParametersView));
            _scrollable = new GarvanexScrollableControl();
            _innerTableLayout = new GarvanexTableLayoutPanel();
            _server = new GarvanexIconEditBox();
            _deviceName = new GarvanexTextBox();
            _host = new GarvanexTextBox();
            _port = new GarvanexIconEditBox();
            _username = new GarvanexTextBox();
            _password = new GarvanexTextBox();
            _model = new GarvanexIconEditBox();
            _tableLayout = new GarvanexTableLayoutPanel();
            _commandFlowLayout = new GarvanexFlowLayoutPanel();
            _applyButton = new GarvanexSimpleButton();
            _cancelButton = new GarvanexSimpleButton();
            _botomLine = new GarvanexLine();
            _secureConnection = new GarvanexCheckBox();
            _scrollable.Panel.SuspendLayout();
            _scrollable.SuspendLayout();
            _innerTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_server.IconTextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_deviceName.TextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_host.TextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_port.IconTextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_username.TextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_password.TextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_model.IconTextEditProperties).BeginInit();
            _tableLayout.SuspendLayout();
            _commandFlowLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_secureConnection.CheckEditProperties).BeginInit();
            this.SuspendLayout();
            // 
            // _scrollable
            // 
            _scrollable.BackColor = Color.Transparent;
            resources.ApplyResources(_scrollable, "_scrollable");
            _scrollable.Name = "_scrollable";
            // 
            // _scrollable.Panel
            // 
            _scrollable.Panel.Controls.Add(_innerTableLayout);
            // 
            // _innerTableLayout
            // 
            resources.ApplyResources(_innerTableLayout, "_innerTableLayout");
            _innerTableLayout.Controls.Add(_secureConnection, 0, 4);
            _innerTableLayout.Controls.Add(_server, 0, 7);
            _innerTableLayout.Controls.Add(_deviceName, 0, 0);
            _innerTableLayout.Controls.Add(_host, 0, 2);
            _innerTableLayout.Controls.Add(_port, 0, 3);
            _innerTableLayout.Controls.Add(_username, 0, 5);
            _innerTableLayout.Controls.Add(_password, 0, 6);
            _innerTableLayout.Controls.Add(_model, 0, 1);
            _innerTableLayout.LineColor = Color.Empty;
            _innerTableLayout.LineWidth = 0F;
            _innerTableLayout.Name = "_innerTableLayout";
            // 
            // _server
            // 
            resources.ApplyResources(_server, "_server");
            _server.EditMaximumSize = new Size(0, 0);
            _server.IconTextEditButtonMaximumSize = new Size(0, 0);
            _server.IconTextEditProperties.Image = null;
            _server.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _server.IsButtonVisible = true;
            _server.Name = "_server";
            _server.ReadOnly = false;
            // 
            // _deviceName
            // 
            resources.ApplyResources(_deviceName, "_deviceName");
            _deviceName.EditMaximumSize = new Size(0, 0);
            _deviceName.Name = "_deviceName";
            // 
            // _host
            // 
            resources.ApplyResources(_host, "_host");
            _host.EditMaximumSize = new Size(0, 0);
            _host.Name = "_host";
            // 
            // _port
            // 
            resources.ApplyResources(_port, "_port");
            _port.EditMaximumSize = new Size(0, 0);
            _port.IconTextEditButtonMaximumSize = new Size(0, 0);
            _port.IconTextEditProperties.Image = null;
            _port.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _port.IsButtonVisible = true;
            _port.Name = "_port";
            _port.ReadOnly = false;
            // 
            // _username
            // 
            resources.ApplyResources(_username, "_username");
            _username.EditMaximumSize = new Size(0, 0);
            _username.Name = "_username";
            // 
            // _password
            // 
            resources.ApplyResources(_password, "_password");
            _password.EditMaximumSize = new Size(0, 0);
            _password.Name = "_password";
            // 
            // _model
            // 
            resources.ApplyResources(_model, "_model");
            _model.EditMaximumSize = new Size(0, 0);
            _model.IconTextEditButtonMaximumSize = new Size(0, 0);
            _model.IconTextEditProperties.Image = null;
            _model.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _model.IsButtonVisible = true;
            _model.Name = "_model";
            _model.ReadOnly = false;
            // 
            // _tableLayout
            // 
            resources.ApplyResources(_tableLayout, "_tableLayout");
            _tableLayout.Controls.Add(_commandFlowLayout, 0, 2);
            _tableLayout.Controls.Add(_botomLine, 0, 1);
            _tableLayout.Controls.Add(_scrollable, 0, 0);
            _tableLayout.LineColor = Color.Empty;
            _tableLayout.LineWidth = 0F;
            _tableLayout.Name = "_tableLayout";
            // 
            // _commandFlowLayout
            // 
            resources.ApplyResources(_commandFlowLayout, "_commandFlowLayout");
            _commandFlowLayout.Controls.Add(_applyButton);
            _commandFlowLayout.Controls.Add(_cancelButton);
            _commandFlowLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Panel;
            _commandFlowLayout.Name = "_commandFlowLayout";
            // 
            // _applyButton
            // 
            resources.ApplyResources(_applyButton, "_applyButton");
            _applyButton.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ActionButton;
            _applyButton.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.MediumDefault;
            _applyButton.Name = "_applyButton";
            _applyButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // _cancelButton
            // 
            resources.ApplyResources(_cancelButton, "_cancelButton");
            _cancelButton.CausesValidation = false;
            _cancelButton.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ActionButton;
            _cancelButton.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.MediumDefault;
            _cancelButton.Name = "_cancelButton";
            _cancelButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // _botomLine
            // 
            resources.ApplyResources(_botomLine, "_botomLine");
            _botomLine.LineWidth = 1;
            _botomLine.Name = "_botomLine";
            _botomLine.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _secureConnection
            // 
            this._secureConnection.Appearance.BackColor = Color.Transparent;
            this._secureConnection.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this._secureConnection, "_secureConnection");
            this._secureConnection.Checked = false;
            this._secureConnection.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_secureConnection.CheckEditProperties.AutoHeight")));
            this._secureConnection.CheckEditProperties.AutoWidth = true;
            this._secureConnection.CheckEditProperties.Caption = resources.GetString("_secureConnection.CheckEditProperties.Caption");
            this._secureConnection.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            this._secureConnection.CheckEditProperties.FullFocusRect = true;
            this._secureConnection.CheckEditProperties.UseChangedBackColor = true;
            this._secureConnection.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this._secureConnection.IsDescriptionVisible = true;
            this._secureConnection.Name = "_secureConnection";
            // 
            // DeviceParametersView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_tableLayout);
            this.Name = "DeviceParametersView";
            _scrollable.Panel.ResumeLayout(false);
            _scrollable.Panel.PerformLayout();
            _scrollable.ResumeLayout(false);
            _scrollable.PerformLayout();
            _innerTableLayout.ResumeLayout(false);
            _innerTableLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_server.IconTextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_deviceName.TextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_host.TextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_port.IconTextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_username.TextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_password.TextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_model.IconTextEditProperties).EndInit();
            _tableLayout.ResumeLayout(false);
            _tableLayout.PerformLayout();
            _commandFlowLayout.ResumeLayout(false);
            _commandFlowLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_secureConnection.CheckEditProperties).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
