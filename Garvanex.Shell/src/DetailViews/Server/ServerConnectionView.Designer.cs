namespace Garvanex.Shell.Views.DetailViews.Server
{
    partial class ServerConnectionView
    {
        /// <summary> 
        /// Дизайнерская переменная.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerConnectionView));
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._encryption = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
            this._serverHttpsPort = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._snmpCommunity = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._snmpPort = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._serverHttpPort = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._serverVmsPort = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._serverIp = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._network = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._serverEnableMulticastMode = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            this._internetIp = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._internetVmsPort = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._internetHttpPort = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._internetHttpsPort = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._enableHttps = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            this._serverCertificate = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._internetCaption = new Garvanex.Controls.UserControls.GarvanexHeading2();
            this._serverCaption = new Garvanex.Controls.UserControls.GarvanexHeading2();
            this._testConnection = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._rtspPort = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._mDnsDiscovery = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._encryption.LookUpEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverHttpsPort.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._snmpCommunity.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._snmpPort.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverHttpPort.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverVmsPort.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverIp.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._network.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverEnableMulticastMode.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._internetIp.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._internetVmsPort.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._internetHttpPort.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._internetHttpsPort.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._enableHttps.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverCertificate.IconTextEditProperties)).BeginInit();
            this._scrollable.Panel.SuspendLayout();
            this._scrollable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rtspPort.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mDnsDiscovery.LookUpEditProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._rtspPort, 0, 12);
            this._table.Controls.Add(this._encryption, 0, 5);
            this._table.Controls.Add(this._serverHttpsPort, 0, 8);
            this._table.Controls.Add(this._snmpCommunity, 0, 11);
            this._table.Controls.Add(this._snmpPort, 0, 10);
            this._table.Controls.Add(this._serverHttpPort, 0, 6);
            this._table.Controls.Add(this._serverVmsPort, 0, 3);
            this._table.Controls.Add(this._serverIp, 0, 2);
            this._table.Controls.Add(this._network, 0, 0);
            this._table.Controls.Add(this._serverEnableMulticastMode, 0, 4);
            this._table.Controls.Add(this._internetIp, 1, 2);
            this._table.Controls.Add(this._internetVmsPort, 1, 3);
            this._table.Controls.Add(this._internetHttpPort, 1, 6);
            this._table.Controls.Add(this._internetHttpsPort, 1, 8);
            this._table.Controls.Add(this._enableHttps, 0, 7);
            this._table.Controls.Add(this._serverCertificate, 0, 9);
            this._table.Controls.Add(this._internetCaption, 1, 1);
            this._table.Controls.Add(this._serverCaption, 0, 1);
            this._table.Controls.Add(this._testConnection, 0, 14);
            this._table.Controls.Add(this._mDnsDiscovery, 0, 13);
            this._table.LineColor = System.Drawing.Color.Empty;
            this._table.LineWidth = 0F;
            this._table.Name = "_table";
            // 
            // _encryption
            // 
            resources.ApplyResources(this._encryption, "_encryption");
            this._table.SetColumnSpan(this._encryption, 2);
            this._encryption.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._encryption.LookUpEditProperties.AutoHeight = ((bool)(resources.GetObject("_encryption.LookUpEditProperties.AutoHeight")));
            this._encryption.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_encryption.LookUpEditProperties.Buttons"))))});
            this._encryption.LookUpEditProperties.HandleEmptyText = true;
            this._encryption.LookUpEditProperties.HandleNotInList = true;
            this._encryption.LookUpEditProperties.UseChangedBackColor = true;
            this._encryption.Name = "_encryption";
            // 
            // _serverHttpsPort
            // 
            resources.ApplyResources(this._serverHttpsPort, "_serverHttpsPort");
            this._serverHttpsPort.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._serverHttpsPort.Name = "_serverHttpsPort";
            this._serverHttpsPort.OverridePreferredSize = true;
            // 
            // _snmpCommunity
            // 
            resources.ApplyResources(this._snmpCommunity, "_snmpCommunity");
            this._snmpCommunity.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._snmpCommunity.Name = "_snmpCommunity";
            this._snmpCommunity.OverridePreferredSize = true;
            this._snmpCommunity.TextEditProperties.MaxLength = 32;
            // 
            // _snmpPort
            // 
            resources.ApplyResources(this._snmpPort, "_snmpPort");
            this._snmpPort.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._snmpPort.Name = "_snmpPort";
            this._snmpPort.OverridePreferredSize = true;
            // 
            // _serverHttpPort
            // 
            resources.ApplyResources(this._serverHttpPort, "_serverHttpPort");
            this._serverHttpPort.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._serverHttpPort.Name = "_serverHttpPort";
            this._serverHttpPort.OverridePreferredSize = true;
            // 
            // _serverVmsPort
            // 
            resources.ApplyResources(this._serverVmsPort, "_serverVmsPort");
            this._serverVmsPort.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._serverVmsPort.Name = "_serverVmsPort";
            this._serverVmsPort.OverridePreferredSize = true;
            // 
            // _serverIp
            // 
            resources.ApplyResources(this._serverIp, "_serverIp");
            this._serverIp.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._serverIp.Name = "_serverIp";
            this._serverIp.OverridePreferredSize = true;
            // 
            // _network
            // 
            resources.ApplyResources(this._network, "_network");
            this._table.SetColumnSpan(this._network, 2);
            this._network.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._network.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._network.IconTextEditProperties.Image = null;
            this._network.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._network.IconTextEditProperties.ReadOnly = true;
            this._network.IsButtonVisible = true;
            this._network.Name = "_network";
            // 
            // _serverEnableMulticastMode
            // 
            this._serverEnableMulticastMode.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_serverEnableMulticastMode.Appearance.BackColor")));
            this._serverEnableMulticastMode.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this._serverEnableMulticastMode, "_serverEnableMulticastMode");
            this._serverEnableMulticastMode.Checked = false;
            this._serverEnableMulticastMode.CheckEditProperties.Caption = resources.GetString("_serverEnableMulticastMode.CheckEditProperties.Caption");
            this._serverEnableMulticastMode.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-2));
            this._serverEnableMulticastMode.IsDescriptionVisible = true;
            this._serverEnableMulticastMode.Name = "_serverEnableMulticastMode";
            // 
            // _internetIp
            // 
            resources.ApplyResources(this._internetIp, "_internetIp");
            this._internetIp.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._internetIp.Name = "_internetIp";
            // 
            // _internetVmsPort
            // 
            resources.ApplyResources(this._internetVmsPort, "_internetVmsPort");
            this._internetVmsPort.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._internetVmsPort.Name = "_internetVmsPort";
            // 
            // _internetHttpPort
            // 
            resources.ApplyResources(this._internetHttpPort, "_internetHttpPort");
            this._internetHttpPort.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._internetHttpPort.Name = "_internetHttpPort";
            // 
            // _internetHttpsPort
            // 
            resources.ApplyResources(this._internetHttpsPort, "_internetHttpsPort");
            this._internetHttpsPort.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._internetHttpsPort.Name = "_internetHttpsPort";
            // 
            // _enableHttps
            // 
            this._enableHttps.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_enableHttps.Appearance.BackColor")));
            this._enableHttps.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this._enableHttps, "_enableHttps");
            this._enableHttps.Checked = false;
            this._enableHttps.CheckEditProperties.Caption = resources.GetString("_enableHttps.CheckEditProperties.Caption");
            this._enableHttps.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-2));
            this._table.SetColumnSpan(this._enableHttps, 2);
            this._enableHttps.IsDescriptionVisible = true;
            this._enableHttps.Name = "_enableHttps";
            // 
            // _serverCertificate
            // 
            resources.ApplyResources(this._serverCertificate, "_serverCertificate");
            this._table.SetColumnSpan(this._serverCertificate, 2);
            this._serverCertificate.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._serverCertificate.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._serverCertificate.IconTextEditProperties.Image = null;
            this._serverCertificate.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._serverCertificate.IconTextEditProperties.ReadOnly = true;
            this._serverCertificate.IsButtonVisible = true;
            this._serverCertificate.Name = "_serverCertificate";
            this._serverCertificate.OverridePreferredSize = true;
            // 
            // _internetCaption
            // 
            resources.ApplyResources(this._internetCaption, "_internetCaption");
            this._internetCaption.Name = "_internetCaption";
            // 
            // _serverCaption
            // 
            resources.ApplyResources(this._serverCaption, "_serverCaption");
            this._serverCaption.Name = "_serverCaption";
            // 
            // _testConnection
            // 
            resources.ApplyResources(this._testConnection, "_testConnection");
            this._testConnection.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.BlueButton;
            this._testConnection.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.BlueButton;
            this._testConnection.Name = "_testConnection";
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
            // _rtspPort
            // 
            resources.ApplyResources(this._rtspPort, "_rtspPort");
            this._rtspPort.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._rtspPort.Name = "_rtspPort";
            this._rtspPort.OverridePreferredSize = true;
            // 
            // _mDnsDiscovery
            // 
            resources.ApplyResources(this._mDnsDiscovery, "_mDnsDiscovery");
            this._table.SetColumnSpan(this._mDnsDiscovery, 2);
            this._mDnsDiscovery.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._mDnsDiscovery.LookUpEditProperties.AutoHeight = ((bool)(resources.GetObject("_mDnsDiscovery.LookUpEditProperties.AutoHeight")));
            this._mDnsDiscovery.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_mDnsDiscovery.LookUpEditProperties.Buttons"))))});
            this._mDnsDiscovery.LookUpEditProperties.HandleEmptyText = true;
            this._mDnsDiscovery.LookUpEditProperties.HandleNotInList = true;
            this._mDnsDiscovery.Name = "_mDnsDiscovery";
            // 
            // ServerConnectionView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._scrollable);
            this.Name = "ServerConnectionView";
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._encryption.LookUpEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverHttpsPort.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._snmpCommunity.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._snmpPort.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverHttpPort.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverVmsPort.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverIp.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._network.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverEnableMulticastMode.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._internetIp.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._internetVmsPort.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._internetHttpPort.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._internetHttpsPort.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._enableHttps.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._serverCertificate.IconTextEditProperties)).EndInit();
            this._scrollable.Panel.ResumeLayout(false);
            this._scrollable.Panel.PerformLayout();
            this._scrollable.ResumeLayout(false);
            this._scrollable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rtspPort.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mDnsDiscovery.LookUpEditProperties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexTextBox _serverHttpsPort;
        private Garvanex.Controls.UserControls.GarvanexTextBox _snmpCommunity;
        private Garvanex.Controls.UserControls.GarvanexTextBox _snmpPort;
        private Garvanex.Controls.UserControls.GarvanexTextBox _serverHttpPort;
        private Garvanex.Controls.UserControls.GarvanexTextBox _serverVmsPort;
        private Garvanex.Controls.UserControls.GarvanexTextBox _serverIp;
        private Garvanex.Controls.UserControls.GarvanexIconEditBox _network;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _serverEnableMulticastMode;
        private Garvanex.Controls.UserControls.GarvanexTextBox _internetIp;
        private Garvanex.Controls.UserControls.GarvanexTextBox _internetVmsPort;
        private Garvanex.Controls.UserControls.GarvanexTextBox _internetHttpPort;
        private Garvanex.Controls.UserControls.GarvanexTextBox _internetHttpsPort;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _enableHttps;
        private Garvanex.Controls.UserControls.GarvanexIconEditBox _serverCertificate;
        private Garvanex.Controls.Controls.GarvanexScrollableControl _scrollable;
        private Garvanex.Controls.UserControls.GarvanexHeading2 _internetCaption;
        private Garvanex.Controls.UserControls.GarvanexHeading2 _serverCaption;
        private Garvanex.Controls.UserControls.GarvanexLookupEditBox2 _encryption;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _testConnection;
        private Garvanex.Controls.UserControls.GarvanexTextBox _rtspPort;
        private Garvanex.Controls.UserControls.GarvanexLookupEditBox2 _mDnsDiscovery;
    }
}
