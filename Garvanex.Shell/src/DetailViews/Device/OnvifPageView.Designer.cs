namespace Garvanex.Shell.Views.DetailViews.Device
{
	using System.Windows.Forms;

	public partial class OnvifPageView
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnvifPageView));
			this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
			this._disablePullPointSubscription = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._pullMessageLimitWrapper = new Garvanex.Controls.BaseUserControls.CheckedEditorWrapper();
			this._pullMessageLimit = new Garvanex.Controls.Controls.GarvanexTextEdit();
			this._ptzService = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
			this._imagingService = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
			this._mediaService = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
			this._preferMedia1 = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._disableCache = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._useLegacyAuthentication = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._table.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._disablePullPointSubscription.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pullMessageLimitWrapper.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pullMessageLimit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._ptzService.LookUpEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._imagingService.LookUpEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mediaService.LookUpEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._preferMedia1.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._disableCache.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._useLegacyAuthentication.CheckEditProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// _table
			// 
			resources.ApplyResources(this._table, "_table");
			this._table.Controls.Add(this._disablePullPointSubscription, 0, 6);
			this._table.Controls.Add(this._pullMessageLimitWrapper, 0, 7);
			this._table.Controls.Add(this._ptzService, 0, 4);
			this._table.Controls.Add(this._imagingService, 0, 3);
			this._table.Controls.Add(this._mediaService, 0, 2);
			this._table.Controls.Add(this._preferMedia1, 0, 1);
			this._table.Controls.Add(this._disableCache, 0, 5);
			this._table.Controls.Add(this._useLegacyAuthentication, 0, 0);
			this._table.LineColor = System.Drawing.Color.Empty;
			this._table.LineWidth = 0F;
			this._table.Name = "_table";
			// 
			// _disablePullPointSubscription
			// 
			this._disablePullPointSubscription.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_disablePullPointSubscription.Appearance.BackColor")));
			this._disablePullPointSubscription.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this._disablePullPointSubscription, "_disablePullPointSubscription");
			this._disablePullPointSubscription.Checked = false;
			this._disablePullPointSubscription.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_disablePullPointSubscription.CheckEditProperties.AutoHeight")));
			this._disablePullPointSubscription.CheckEditProperties.AutoWidth = true;
			this._disablePullPointSubscription.CheckEditProperties.Caption = resources.GetString("_disablePullPointSubscription.CheckEditProperties.Caption");
			this._disablePullPointSubscription.CheckEditProperties.FullFocusRect = true;
			this._disablePullPointSubscription.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((((((((((DevExpress.XtraEditors.Controls.CheckStyles.Radio) 
            | DevExpress.XtraEditors.Controls.CheckStyles.UserDefined) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Standard) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Glyph) 
            | DevExpress.XtraEditors.Controls.CheckStyles.HeaderCheckBox) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Excel) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3D) 
            | DevExpress.XtraEditors.Controls.CheckStyles.UserDefinedExcel) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Spin) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Selected) 
            | DevExpress.XtraEditors.Controls.CheckStyles.MultipleSelected) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Inactive) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Undefined) 
            | DevExpress.XtraEditors.Controls.CheckStyles.HeaderButton)));
			this._disablePullPointSubscription.IsDescriptionVisible = true;
			this._disablePullPointSubscription.Name = "_disablePullPointSubscription";
			// 
			// _pullMessageLimitWrapper
			// 
			resources.ApplyResources(this._pullMessageLimitWrapper, "_pullMessageLimitWrapper");
			this._pullMessageLimitWrapper.CheckEditProperties.AutoWidth = true;
			this._pullMessageLimitWrapper.CheckEditProperties.Caption = resources.GetString("_pullMessageLimitWrapper.CheckEditProperties.Caption");
			this._pullMessageLimitWrapper.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
			this._pullMessageLimitWrapper.CheckEditProperties.FullFocusRect = true;
			this._pullMessageLimitWrapper.Content = this._pullMessageLimit;
			this._pullMessageLimitWrapper.Name = "_pullMessageLimitWrapper";
			// 
			// _pullMessageLimit
			// 
			this._pullMessageLimit.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.StyleController;
			this._pullMessageLimit.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ControlNormal;
			resources.ApplyResources(this._pullMessageLimit, "_pullMessageLimit");
			this._pullMessageLimit.Name = "_pullMessageLimit";
			// 
			// _ptzService
			// 
			resources.ApplyResources(this._ptzService, "_ptzService");
			this._ptzService.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._ptzService.LookUpEditProperties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._ptzService.LookUpEditProperties.AutoHeight = ((bool)(resources.GetObject("_ptzService.LookUpEditProperties.AutoHeight")));
            this._ptzService.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_ptzService.LookUpEditProperties.Buttons")))),});
			this._ptzService.LookUpEditProperties.HandleEmptyText = true;
			this._ptzService.LookUpEditProperties.HandleNotInList = true;
			this._ptzService.Name = "_ptzService";
			// 
			// _imagingService
			// 
			resources.ApplyResources(this._imagingService, "_imagingService");
			this._imagingService.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._imagingService.LookUpEditProperties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._imagingService.LookUpEditProperties.AutoHeight = ((bool)(resources.GetObject("_imagingService.LookUpEditProperties.AutoHeight")));
            this._imagingService.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_imagingService.LookUpEditProperties.Buttons")))),});
			this._imagingService.LookUpEditProperties.HandleEmptyText = true;
			this._imagingService.LookUpEditProperties.HandleNotInList = true;
			this._imagingService.Name = "_imagingService";
			// 
			// _mediaService
			// 
			resources.ApplyResources(this._mediaService, "_mediaService");
			this._mediaService.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._mediaService.LookUpEditProperties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._mediaService.LookUpEditProperties.AutoHeight = ((bool)(resources.GetObject("_mediaService.LookUpEditProperties.AutoHeight")));
            this._mediaService.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_mediaService.LookUpEditProperties.Buttons")))),});
			this._mediaService.LookUpEditProperties.HandleEmptyText = true;
			this._mediaService.LookUpEditProperties.HandleNotInList = true;
			this._mediaService.Name = "_mediaService";
			// 
			// _preferMedia1
			// 
			this._preferMedia1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_preferMedia1.Appearance.BackColor")));
			this._preferMedia1.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this._preferMedia1, "_preferMedia1");
			this._preferMedia1.Checked = false;
			this._preferMedia1.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_preferMedia1.CheckEditProperties.AutoHeight")));
			this._preferMedia1.CheckEditProperties.AutoWidth = true;
			this._preferMedia1.CheckEditProperties.Caption = resources.GetString("_preferMedia1.CheckEditProperties.Caption");
			this._preferMedia1.CheckEditProperties.FullFocusRect = true;
			this._preferMedia1.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((((((((((DevExpress.XtraEditors.Controls.CheckStyles.Radio) 
            | DevExpress.XtraEditors.Controls.CheckStyles.UserDefined) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Standard) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Glyph) 
            | DevExpress.XtraEditors.Controls.CheckStyles.HeaderCheckBox) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Excel) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3D) 
            | DevExpress.XtraEditors.Controls.CheckStyles.UserDefinedExcel) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Spin) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Selected) 
            | DevExpress.XtraEditors.Controls.CheckStyles.MultipleSelected) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Inactive) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Undefined) 
            | DevExpress.XtraEditors.Controls.CheckStyles.HeaderButton)));
			this._preferMedia1.IsDescriptionVisible = true;
			this._preferMedia1.Name = "_preferMedia1";
			// 
			// _disableCache
			// 
			this._disableCache.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_disableCache.Appearance.BackColor")));
			this._disableCache.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this._disableCache, "_disableCache");
			this._disableCache.Checked = false;
			this._disableCache.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_disableCache.CheckEditProperties.AutoHeight")));
			this._disableCache.CheckEditProperties.AutoWidth = true;
			this._disableCache.CheckEditProperties.Caption = resources.GetString("_disableCache.CheckEditProperties.Caption");
			this._disableCache.CheckEditProperties.FullFocusRect = true;
			this._disableCache.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((((((((((DevExpress.XtraEditors.Controls.CheckStyles.Radio) 
            | DevExpress.XtraEditors.Controls.CheckStyles.UserDefined) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Standard) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Glyph) 
            | DevExpress.XtraEditors.Controls.CheckStyles.HeaderCheckBox) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Excel) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3D) 
            | DevExpress.XtraEditors.Controls.CheckStyles.UserDefinedExcel) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Spin) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Selected) 
            | DevExpress.XtraEditors.Controls.CheckStyles.MultipleSelected) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Inactive) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Undefined) 
            | DevExpress.XtraEditors.Controls.CheckStyles.HeaderButton)));
			this._disableCache.IsDescriptionVisible = true;
			this._disableCache.Name = "_disableCache";
			// 
			// _useLegacyAuthentication
			// 
			this._useLegacyAuthentication.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_useLegacyAuthentication.Appearance.BackColor")));
			this._useLegacyAuthentication.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this._useLegacyAuthentication, "_useLegacyAuthentication");
			this._useLegacyAuthentication.Checked = false;
			this._useLegacyAuthentication.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_useLegacyAuthentication.CheckEditProperties.AutoHeight")));
			this._useLegacyAuthentication.CheckEditProperties.AutoWidth = true;
			this._useLegacyAuthentication.CheckEditProperties.Caption = resources.GetString("_useLegacyAuthentication.CheckEditProperties.Caption");
			this._useLegacyAuthentication.CheckEditProperties.FullFocusRect = true;
			this._useLegacyAuthentication.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(((((((((((((((DevExpress.XtraEditors.Controls.CheckStyles.Radio) 
            | DevExpress.XtraEditors.Controls.CheckStyles.UserDefined) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Standard) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Glyph) 
            | DevExpress.XtraEditors.Controls.CheckStyles.HeaderCheckBox) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Excel) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Style3D) 
            | DevExpress.XtraEditors.Controls.CheckStyles.UserDefinedExcel) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Spin) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Selected) 
            | DevExpress.XtraEditors.Controls.CheckStyles.MultipleSelected) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Inactive) 
            | DevExpress.XtraEditors.Controls.CheckStyles.Undefined) 
            | DevExpress.XtraEditors.Controls.CheckStyles.HeaderButton)));
			this._useLegacyAuthentication.IsDescriptionVisible = true;
			this._useLegacyAuthentication.Name = "_useLegacyAuthentication";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._table);
			this.Name = "OnvifPageView";
			this._table.ResumeLayout(false);
			this._table.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._disablePullPointSubscription.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pullMessageLimitWrapper.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pullMessageLimit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._ptzService.LookUpEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._imagingService.LookUpEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mediaService.LookUpEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._preferMedia1.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._disableCache.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._useLegacyAuthentication.CheckEditProperties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private Controls.Layouts.GarvanexTableLayoutPanel _table;
		private Controls.UserControls.GarvanexCheckBox _useLegacyAuthentication;
		private Controls.UserControls.GarvanexCheckBox _disableCache;
		private Controls.UserControls.GarvanexCheckBox _preferMedia1;
		private Controls.UserControls.GarvanexLookupEditBox2 _mediaService;
		private Controls.UserControls.GarvanexLookupEditBox2 _imagingService;
		private Controls.UserControls.GarvanexLookupEditBox2 _ptzService;
		private Controls.BaseUserControls.CheckedEditorWrapper _pullMessageLimitWrapper;
		private Controls.Controls.GarvanexTextEdit _pullMessageLimit;
		private Controls.UserControls.GarvanexCheckBox _disablePullPointSubscription;
	}
}
