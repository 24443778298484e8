namespace Garvanex.Shell.Views.DetailViews.Channel
{
	partial class RtspDetailView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RtspDetailView));
			this._warning = new Garvanex.Controls.UserControls.GarvanexBorder();
			this._warningLabel = new Garvanex.Controls.Controls.GarvanexLabel();
			this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
			this._audioOutputStramType = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
			this._useRtsps = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._processRtpExtensionData = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._jpegDimensionOverflow = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._addAcceptHeaderForDescribe = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._usePortForDescribe = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._useBasicAuth = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._rtspStreamType = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
			this._port = new Garvanex.Controls.UserControls.GarvanexCheckedTextBox();
			this._warning.Panel.SuspendLayout();
			this._warning.SuspendLayout();
			this._table.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._audioOutputStramType.LookUpEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._useRtsps.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._processRtpExtensionData.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._jpegDimensionOverflow.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._addAcceptHeaderForDescribe.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._usePortForDescribe.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._useBasicAuth.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._rtspStreamType.LookUpEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._port.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._port.TextEditProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// _warning
			// 
			this._warning.Appearance.BackColor = System.Drawing.Color.Transparent;
			this._warning.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this._warning, "_warning");
			this._warning.Borders = Garvanex.Controls.UserControls.Borders.Bottom;
			this._warning.Name = "_warning";
			// 
			// _warning.Panel
			// 
			resources.ApplyResources(this._warning.Panel, "_warning.Panel");
			this._warning.Panel.BackColor = System.Drawing.Color.Transparent;
			this._warning.Panel.Controls.Add(this._warningLabel);
			this._warning.Panel.Name = "Panel";
			// 
			// _warningLabel
			// 
			this._warningLabel.Appearance.Image = Images.icon_16_yellow_alert;
			this._warningLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this._warningLabel.Appearance.Options.UseImage = true;
			this._warningLabel.Appearance.Options.UseImageAlign = true;
			resources.ApplyResources(this._warningLabel, "_warningLabel");
			this._warningLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Warning;
			this._warningLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Warning;
			this._warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this._warningLabel.Name = "_warningLabel";
			// 
			// _table
			// 
			resources.ApplyResources(this._table, "_table");
			this._table.Controls.Add(this._audioOutputStramType, 0, 3);
			this._table.Controls.Add(this._useRtsps, 0, 1);
			this._table.Controls.Add(this._processRtpExtensionData, 0, 8);
			this._table.Controls.Add(this._jpegDimensionOverflow, 0, 7);
			this._table.Controls.Add(this._addAcceptHeaderForDescribe, 0, 6);
			this._table.Controls.Add(this._usePortForDescribe, 0, 5);
			this._table.Controls.Add(this._useBasicAuth, 0, 4);
			this._table.Controls.Add(this._rtspStreamType, 0, 2);
			this._table.Controls.Add(this._port, 0, 0);
			this._table.LineColor = System.Drawing.Color.Empty;
			this._table.LineWidth = 0F;
			this._table.Name = "_table";
			// 
			// _audioOutputStramType
			// 
			resources.ApplyResources(this._audioOutputStramType, "_audioOutputStramType");
			this._audioOutputStramType.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._audioOutputStramType.LookUpEditProperties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this._audioOutputStramType.LookUpEditProperties.AutoHeight = ((bool)(resources.GetObject("_audioOutputStramType.LookUpEditProperties.AutoHeight")));
			this._audioOutputStramType.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_audioOutputStramType.LookUpEditProperties.Buttons"))))});
			this._audioOutputStramType.LookUpEditProperties.HandleEmptyText = true;
			this._audioOutputStramType.LookUpEditProperties.HandleNotInList = true;
			this._audioOutputStramType.Name = "_audioOutputStramType";
			// 
			// _useRtsps
			// 
			resources.ApplyResources(this._useRtsps, "_useRtsps");
			this._useRtsps.Checked = false;
			this._useRtsps.CheckEditProperties.Caption = resources.GetString("_useRtsps.CheckEditProperties.Caption");
			this._useRtsps.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
			this._useRtsps.IsDescriptionVisible = true;
			this._useRtsps.Name = "_useRtsps";
			// 
			// _processRtpExtensionData
			// 
			resources.ApplyResources(this._processRtpExtensionData, "_processRtpExtensionData");
			this._processRtpExtensionData.Checked = false;
			this._processRtpExtensionData.CheckEditProperties.Caption = resources.GetString("_processRtpExtensionData.CheckEditProperties.Caption");
			this._processRtpExtensionData.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
			this._processRtpExtensionData.IsDescriptionVisible = true;
			this._processRtpExtensionData.Name = "_processRtpExtensionData";
			// 
			// _jpegDimensionOverflow
			// 
			resources.ApplyResources(this._jpegDimensionOverflow, "_jpegDimensionOverflow");
			this._jpegDimensionOverflow.Checked = false;
			this._jpegDimensionOverflow.CheckEditProperties.Caption = resources.GetString("_jpegDimensionOverflow.CheckEditProperties.Caption");
			this._jpegDimensionOverflow.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
			this._jpegDimensionOverflow.IsDescriptionVisible = true;
			this._jpegDimensionOverflow.Name = "_jpegDimensionOverflow";
			// 
			// _addAcceptHeaderForDescribe
			// 
			resources.ApplyResources(this._addAcceptHeaderForDescribe, "_addAcceptHeaderForDescribe");
			this._addAcceptHeaderForDescribe.Checked = false;
			this._addAcceptHeaderForDescribe.CheckEditProperties.Caption = resources.GetString("_addAcceptHeaderForDescribe.CheckEditProperties.Caption");
			this._addAcceptHeaderForDescribe.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
			this._addAcceptHeaderForDescribe.IsDescriptionVisible = true;
			this._addAcceptHeaderForDescribe.Name = "_addAcceptHeaderForDescribe";
			// 
			// _usePortForDescribe
			// 
			resources.ApplyResources(this._usePortForDescribe, "_usePortForDescribe");
			this._usePortForDescribe.Checked = false;
			this._usePortForDescribe.CheckEditProperties.Caption = resources.GetString("_usePortForDescribe.CheckEditProperties.Caption");
			this._usePortForDescribe.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
			this._usePortForDescribe.IsDescriptionVisible = true;
			this._usePortForDescribe.Name = "_usePortForDescribe";
			// 
			// _useBasicAuth
			// 
			resources.ApplyResources(this._useBasicAuth, "_useBasicAuth");
			this._useBasicAuth.Checked = false;
			this._useBasicAuth.CheckEditProperties.Caption = resources.GetString("_useBasicAuth.CheckEditProperties.Caption");
			this._useBasicAuth.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
			this._useBasicAuth.IsDescriptionVisible = true;
			this._useBasicAuth.Name = "_useBasicAuth";
			// 
			// _rtspStreamType
			// 
			resources.ApplyResources(this._rtspStreamType, "_rtspStreamType");
			this._rtspStreamType.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._rtspStreamType.LookUpEditProperties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this._rtspStreamType.LookUpEditProperties.AutoHeight = ((bool)(resources.GetObject("_rtspStreamType.LookUpEditProperties.AutoHeight")));
			this._rtspStreamType.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_rtspStreamType.LookUpEditProperties.Buttons"))))});
			this._rtspStreamType.LookUpEditProperties.HandleEmptyText = true;
			this._rtspStreamType.LookUpEditProperties.HandleNotInList = true;
			this._rtspStreamType.Name = "_rtspStreamType";
			// 
			// _port
			// 
			resources.ApplyResources(this._port, "_port");
			this._port.Checked = false;
			this._port.CheckEditProperties.Caption = resources.GetString("_port.CheckEditProperties.Caption");
			this._port.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
			this._port.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._port.IsDescriptionVisible = true;
			this._port.Name = "_port";
			// 
			// RtspDetailView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._warning);
			this.Controls.Add(this._table);
			this.Name = "RtspDetailView";
			resources.ApplyResources(this, "$this");
			this._warning.Panel.ResumeLayout(false);
			this._warning.ResumeLayout(false);
			this._warning.PerformLayout();
			this._table.ResumeLayout(false);
			this._table.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._audioOutputStramType.LookUpEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._useRtsps.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._processRtpExtensionData.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._jpegDimensionOverflow.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._addAcceptHeaderForDescribe.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._usePortForDescribe.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._useBasicAuth.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._rtspStreamType.LookUpEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._port.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._port.TextEditProperties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
		private Garvanex.Controls.UserControls.GarvanexCheckedTextBox _port;
		private Garvanex.Controls.UserControls.GarvanexLookupEditBox2 _rtspStreamType;
		private Garvanex.Controls.UserControls.GarvanexCheckBox _useBasicAuth;
		private Garvanex.Controls.UserControls.GarvanexCheckBox _usePortForDescribe;
		private Garvanex.Controls.UserControls.GarvanexCheckBox _addAcceptHeaderForDescribe;
		private Garvanex.Controls.UserControls.GarvanexCheckBox _processRtpExtensionData;
		private Garvanex.Controls.UserControls.GarvanexCheckBox _jpegDimensionOverflow;
		private Garvanex.Controls.UserControls.GarvanexBorder _warning;
		private Garvanex.Controls.Controls.GarvanexLabel _warningLabel;
		private Garvanex.Controls.UserControls.GarvanexCheckBox _useRtsps;
		private Garvanex.Controls.UserControls.GarvanexLookupEditBox2 _audioOutputStramType;
	}
}
