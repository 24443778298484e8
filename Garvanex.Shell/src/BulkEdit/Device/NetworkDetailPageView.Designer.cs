using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Shell.Properties;
using Garvanex.Controls;
using Garvanex.Controls.BaseUserControls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Shell.Views.BulkEdit.Device;

partial class NetworkDetailPageView : DetailPageView
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
    void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkDetailPageView));
        this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
        this._secureConnection = new Garvanex.Controls.UserControls.GarvanexCheckBox();
        this._host = new Garvanex.Controls.UserControls.GarvanexTextBox();
        this._port = new Garvanex.Controls.UserControls.GarvanexTextBox();
        this._username = new Garvanex.Controls.UserControls.GarvanexTextBox();
        this._password = new Garvanex.Controls.UserControls.GarvanexCheckedPasswordBox2();
        this._container = new Garvanex.Controls.Controls.GarvanexScrollableControl();
        this._table.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._secureConnection.CheckEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._host.TextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._port.TextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._username.TextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._password.CheckEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit1Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit2Properties)).BeginInit();
        this._container.Panel.SuspendLayout();
        this._container.SuspendLayout();
        this.SuspendLayout();
        // 
        // Header.ControlPanel
        // 
        resources.ApplyResources(this.Header.ControlPanel, "Header.Panel");
        // 
        // Header
        // 
        resources.ApplyResources(this.Header, "Header");
        // 
        // _table
        // 
        resources.ApplyResources(this._table, "_table");
        this._table.Controls.Add(this._secureConnection, 0, 2);
        this._table.Controls.Add(this._host, 0, 0);
        this._table.Controls.Add(this._port, 0, 1);
        this._table.Controls.Add(this._username, 0, 3);
        this._table.Controls.Add(this._password, 0, 4);
        this._table.LineColor = System.Drawing.Color.Empty;
        this._table.LineWidth = 0F;
        this._table.Name = "_table";
        // 
        // _secureConnection
        // 
        this._secureConnection.Appearance.BackColor = System.Drawing.Color.Transparent;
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
        // _host
        // 
        resources.ApplyResources(this._host, "_host");
        this._host.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._host.Name = "_host";
        this._host.TextEditProperties.NullText = resources.GetString("_host.TextEditProperties.NullText");
        this._host.TextEditProperties.UseChangedBackColor = true;
        // 
        // _port
        // 
        resources.ApplyResources(this._port, "_port");
        this._port.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._port.Name = "_port";
        this._port.TextEditProperties.NullText = resources.GetString("_port.TextEditProperties.NullText");
        this._port.TextEditProperties.UseChangedBackColor = true;
        // 
        // _username
        // 
        resources.ApplyResources(this._username, "_username");
        this._username.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._username.Name = "_username";
        this._username.TextEditProperties.NullText = resources.GetString("_username.TextEditProperties.NullText");
        this._username.TextEditProperties.UseChangedBackColor = true;
        // 
        // _password
        // 
        resources.ApplyResources(this._password, "_password");
        this._password.CheckEditProperties.Caption = resources.GetString("_password.CheckEditProperties.Caption");
        this._password.CheckEditProperties.UseChangedBackColor = true;
        this._password.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._password.IsDescriptionVisible = true;
        this._password.IsPanelAutoDisabled = false;
        this._password.IsReenterPasswordEnabled = false;
        this._password.Name = "_password";
        this._password.TextEdit1Properties.UseChangedBackColor = true;
        this._password.TextEdit2Properties.UseChangedBackColor = true;
        // 
        // _container
        // 
        this._container.BackColor = System.Drawing.Color.Transparent;
        this._container.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
        resources.ApplyResources(this._container, "_container");
        this._container.Name = "_container";
        // 
        // _container.Panel
        // 
        this._container.Panel.Controls.Add(this._table);
        // 
        // NetworkDetailPageView
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this._container);
        resources.ApplyResources(this, "$this");
        this.Name = "NetworkDetailPageView";
        this.Controls.SetChildIndex(this.Header, 0);
        this.Controls.SetChildIndex(this._container, 0);
        this._table.ResumeLayout(false);
        this._table.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this._secureConnection.CheckEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._host.TextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._port.TextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._username.TextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._password.CheckEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit1Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._password.TextEdit2Properties)).EndInit();
        this._container.Panel.ResumeLayout(false);
        this._container.Panel.PerformLayout();
        this._container.ResumeLayout(false);
        this._container.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion

    private GarvanexTableLayoutPanel _table;
    private GarvanexTextBox _host;
    private GarvanexTextBox _port;
    private GarvanexTextBox _username;
    private GarvanexCheckedPasswordBox2 _password;
    private GarvanexScrollableControl _container;
    private GarvanexCheckBox _secureConnection;
}
