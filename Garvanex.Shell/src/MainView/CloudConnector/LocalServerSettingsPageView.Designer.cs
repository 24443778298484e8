namespace Garvanex.Shell.Views.MainView.CloudConnector
{
    partial class LocalServerSettingsPageView : Garvanex.Controls.Controls.GarvanexXtraView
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalServerSettingsPageView));
            this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._clientDefaultToken = new Garvanex.Controls.UserControls.GarvanexMemoBox();
            this._cloudUrl = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._unRegisterServer = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._registerServer = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._serverStatus = new Garvanex.Controls.Controls.GarvanexLabel();
            this._getClientToken = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._clientDefaultToken.MemoEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cloudUrl.TextEditProperties)).BeginInit();
            this._scrollable.Panel.SuspendLayout();
            this._scrollable.SuspendLayout();
            this.SuspendLayout();
            // 
            // _header
            // 
            resources.ApplyResources(this._header, "_header");
            // 
            // _header.Panel
            // 
            resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
            this._header.ControlPanel.Name = "Panel";
            this._header.DrawLine = true;
            this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.SectionHeader;
            this._header.IsFormHeader = true;
            this._header.Name = "_header";
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._clientDefaultToken, 0, 3);
            this._table.Controls.Add(this._cloudUrl, 0, 2);
            this._table.Controls.Add(this._unRegisterServer, 0, 1);
            this._table.Controls.Add(this._registerServer, 0, 0);
            this._table.Controls.Add(this._serverStatus, 0, 5);
            this._table.Controls.Add(this._getClientToken, 0, 4);
            this._table.Name = "_table";
            // 
            // _clientDefaultToken
            // 
            resources.ApplyResources(this._clientDefaultToken, "_clientDefaultToken");
            this._clientDefaultToken.EditMaximumSize = new System.Drawing.Size(0, 0);
            this._clientDefaultToken.MemoEditProperties.PreferredHeightLinesCount = 3;
            this._clientDefaultToken.MemoEditProperties.ReadOnly = true;
            this._clientDefaultToken.Name = "_clientDefaultToken";
            // 
            // _cloudUrl
            // 
            resources.ApplyResources(this._cloudUrl, "_cloudUrl");
            this._cloudUrl.Cursor = System.Windows.Forms.Cursors.Default;
            this._cloudUrl.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._cloudUrl.Name = "_cloudUrl";
            // 
            // _unRegisterServer
            // 
            resources.ApplyResources(this._unRegisterServer, "_unRegisterServer");
            this._unRegisterServer.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            this._unRegisterServer.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Button_Secondary;
            this._unRegisterServer.Name = "_unRegisterServer";
            // 
            // _registerServer
            // 
            resources.ApplyResources(this._registerServer, "_registerServer");
            this._registerServer.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            this._registerServer.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Button_Secondary;
            this._registerServer.Name = "_registerServer";
            // 
            // _serverStatus
            // 
            this._serverStatus.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Link;
            this._serverStatus.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Link_Light;
            resources.ApplyResources(this._serverStatus, "_serverStatus");
            this._serverStatus.Name = "_serverStatus";
            // 
            // _getClientToken
            // 
            resources.ApplyResources(this._getClientToken, "_getClientToken");
            this._getClientToken.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            this._getClientToken.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Button_Secondary;
            this._getClientToken.Name = "_getClientToken";
            // 
            // _scrollable
            // 
            this._scrollable.BackColor = System.Drawing.Color.Transparent;
            this._scrollable.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(this._scrollable, "_scrollable");
            this._scrollable.Name = "_scrollable";
            // 
            // _scrollable.Panel
            // 
            this._scrollable.Panel.Controls.Add(this._table);
            // 
            // LocalServerSettingsPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._scrollable);
            this.Controls.Add(this._header);
            this.Name = "LocalServerSettingsPageView";
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._clientDefaultToken.MemoEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cloudUrl.TextEditProperties)).EndInit();
            this._scrollable.Panel.ResumeLayout(false);
            this._scrollable.Panel.PerformLayout();
            this._scrollable.ResumeLayout(false);
            this._scrollable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Garvanex.Controls.UserControls.GarvanexViewHeaderControl _header;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.Controls.GarvanexScrollableControl _scrollable;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _registerServer;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _unRegisterServer;
        private Garvanex.Controls.UserControls.GarvanexTextBox _cloudUrl;
        private Garvanex.Controls.Controls.GarvanexLabel _serverStatus;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _getClientToken;
        private Garvanex.Controls.UserControls.GarvanexMemoBox _clientDefaultToken;
    }
}
