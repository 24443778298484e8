namespace Garvanex.Shell.Views.DetailViews.Action
{
	partial class CreateBookmarkActionDetailView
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

		private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateBookmarkActionDetailView));
            this.Scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this.Panel = new Garvanex.Controls.Controls.GarvanexPanel();
            this.Table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._alert = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            this._severity = new Garvanex.Controls.UserControls.GarvanexGridLookupEditBox();
            this._sendTo = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._target = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._description = new Garvanex.Controls.UserControls.GarvanexMemoBox();
            this._requestTimeOut = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._bookmarkTitle = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._title = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._actionType = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._requestUserDescription = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            this._timeOffsetWrapper = new Garvanex.Controls.BaseUserControls.EditorWrapper();
            this._timeOffset = new Garvanex.Controls.Controls.GarvanexTimeSpanEdit();
            this.Scrollable.Panel.SuspendLayout();
            this.Scrollable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).BeginInit();
            this.Panel.SuspendLayout();
            this.Table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._alert.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sendTo.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._target.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._description.MemoEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._requestTimeOut.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bookmarkTitle.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._actionType.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._requestUserDescription.CheckEditProperties)).BeginInit();
            this._timeOffsetWrapper.Panel.SuspendLayout();
            this._timeOffsetWrapper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._timeOffset.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Scrollable
            // 
            resources.ApplyResources(this.Scrollable, "Scrollable");
            this.Scrollable.BackColor = System.Drawing.Color.Transparent;
            this.Scrollable.Name = "Scrollable";
            // 
            // Scrollable.Panel
            // 
            this.Scrollable.Panel.Controls.Add(this.Panel);
            // 
            // Panel
            // 
            resources.ApplyResources(this.Panel, "Panel");
            this.Panel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Panel.ContentImageOffset = new System.Drawing.Point(0, 0);
            this.Panel.Controls.Add(this.Table);
            this.Panel.Name = "Panel";
            // 
            // Table
            // 
            resources.ApplyResources(this.Table, "Table");
            this.Table.Controls.Add(this._alert, 0, 9);
            this.Table.Controls.Add(this._severity, 0, 5);
            this.Table.Controls.Add(this._sendTo, 0, 8);
            this.Table.Controls.Add(this._target, 0, 2);
            this.Table.Controls.Add(this._description, 0, 4);
            this.Table.Controls.Add(this._requestTimeOut, 0, 7);
            this.Table.Controls.Add(this._bookmarkTitle, 0, 3);
            this.Table.Controls.Add(this._title, 0, 1);
            this.Table.Controls.Add(this._actionType, 0, 0);
            this.Table.Controls.Add(this._requestUserDescription, 0, 6);
            this.Table.Controls.Add(this._timeOffsetWrapper, 0, 10);
            this.Table.LineColor = System.Drawing.Color.Empty;
            this.Table.LineWidth = 0F;
            this.Table.Name = "Table";
            // 
            // _alert
            // 
            resources.ApplyResources(this._alert, "_alert");
            this._alert.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._alert.Appearance.Options.UseBackColor = true;
            this._alert.Checked = false;
            this._alert.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_alert.CheckEditProperties.AutoHeight")));
            this._alert.CheckEditProperties.AutoWidth = true;
            this._alert.CheckEditProperties.Caption = resources.GetString("_alert.CheckEditProperties.Caption");
            this._alert.CheckEditProperties.FullFocusRect = true;
            this._alert.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this._alert.IsDescriptionVisible = true;
            this._alert.Name = "_alert";
            // 
            // _severity
            // 
            resources.ApplyResources(this._severity, "_severity");
            this._severity.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._severity.Name = "_severity";
            // 
            // _sendTo
            // 
            resources.ApplyResources(this._sendTo, "_sendTo");
            this._sendTo.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._sendTo.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._sendTo.IconTextEditProperties.Image = null;
            this._sendTo.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Center;
            this._sendTo.IconTextEditProperties.ReadOnly = true;
            this._sendTo.IsButtonVisible = true;
            this._sendTo.Name = "_sendTo";
            // 
            // _target
            // 
            resources.ApplyResources(this._target, "_target");
            this._target.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._target.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._target.IconTextEditProperties.Image = null;
            this._target.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Center;
            this._target.IconTextEditProperties.ReadOnly = true;
            this._target.IsButtonVisible = true;
            this._target.Name = "_target";
            // 
            // _description
            // 
            resources.ApplyResources(this._description, "_description");
            this._description.EditMaximumSize = new System.Drawing.Size(0, 0);
            this._description.MemoEditProperties.PreferredHeightLinesCount = 6;
            this._description.Name = "_description";
            // 
            // _requestTimeOut
            // 
            resources.ApplyResources(this._requestTimeOut, "_requestTimeOut");
            this._requestTimeOut.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._requestTimeOut.Name = "_requestTimeOut";
            // 
            // _bookmarkTitle
            // 
            resources.ApplyResources(this._bookmarkTitle, "_bookmarkTitle");
            this._bookmarkTitle.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._bookmarkTitle.Name = "_bookmarkTitle";
            // 
            // _title
            // 
            resources.ApplyResources(this._title, "_title");
            this._title.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._title.Name = "_title";
            // 
            // _actionType
            // 
            resources.ApplyResources(this._actionType, "_actionType");
            this._actionType.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._actionType.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._actionType.IconTextEditProperties.Image = null;
            this._actionType.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Center;
            this._actionType.IconTextEditProperties.ReadOnly = true;
            this._actionType.IsButtonVisible = true;
            this._actionType.Name = "_actionType";
            // 
            // _requestUserDescription
            // 
            resources.ApplyResources(this._requestUserDescription, "_requestUserDescription");
            this._requestUserDescription.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._requestUserDescription.Appearance.Options.UseBackColor = true;
            this._requestUserDescription.Checked = false;
            this._requestUserDescription.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_requestUserDescription.CheckEditProperties.AutoHeight")));
            this._requestUserDescription.CheckEditProperties.AutoWidth = true;
            this._requestUserDescription.CheckEditProperties.Caption = resources.GetString("_requestUserDescription.CheckEditProperties.Caption");
            this._requestUserDescription.CheckEditProperties.FullFocusRect = true;
            this._requestUserDescription.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this._requestUserDescription.IsDescriptionVisible = true;
            this._requestUserDescription.Name = "_requestUserDescription";
            // 
            // _timeOffsetWrapper
            // 
            resources.ApplyResources(this._timeOffsetWrapper, "_timeOffsetWrapper");
            this._timeOffsetWrapper.Name = "_timeOffsetWrapper";
            // 
            // _timeOffsetWrapper.Panel
            // 
            this._timeOffsetWrapper.Panel.Controls.Add(this._timeOffset);
            // 
            // _timeOffset
            // 
            this._timeOffset.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Single;
            this._timeOffset.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TimeOffsetEdit;
            resources.ApplyResources(this._timeOffset, "_timeOffset");
            this._timeOffset.Name = "_timeOffset";
            this._timeOffset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("_timeOffset.Properties.Buttons"))))});
            this._timeOffset.Properties.MaskSettings.Set("mask", "mm:ss");
            this._timeOffset.Properties.MaskSettings.Set("defaultPart", null);
            this._timeOffset.Properties.MaskSettings.Set("inputMode", DevExpress.Data.Mask.TimeSpanMaskInputMode.String);
            this._timeOffset.Properties.MaskSettings.Set("hideInsignificantPartsOnly", true);
            this._timeOffset.Properties.MaskSettings.Set("allowNegativeValues", true);
            this._timeOffset.Properties.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("_timeOffset.Properties.UseMaskAsDisplayFormat")));
            this._timeOffset.Properties.ValidateImmediately = true;
            // 
            // CreateBookmarkActionDetailView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Scrollable);
            this.Name = "CreateBookmarkActionDetailView";
            this.Scrollable.Panel.ResumeLayout(false);
            this.Scrollable.Panel.PerformLayout();
            this.Scrollable.ResumeLayout(false);
            this.Scrollable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).EndInit();
            this.Panel.ResumeLayout(false);
            this.Panel.PerformLayout();
            this.Table.ResumeLayout(false);
            this.Table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._alert.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._sendTo.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._target.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._description.MemoEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._requestTimeOut.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bookmarkTitle.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._actionType.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._requestUserDescription.CheckEditProperties)).EndInit();
            this._timeOffsetWrapper.Panel.ResumeLayout(false);
            this._timeOffsetWrapper.ResumeLayout(false);
            this._timeOffsetWrapper.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._timeOffset.Properties)).EndInit();
            this.ResumeLayout(false);

        }

		private Garvanex.Controls.Controls.GarvanexScrollableControl Scrollable;
		private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel Table;
		private Garvanex.Controls.UserControls.GarvanexTextBox _title;
		protected Garvanex.Controls.UserControls.GarvanexIconEditBox _actionType;
		private Garvanex.Controls.UserControls.GarvanexIconEditBox _target;
		private Garvanex.Controls.UserControls.GarvanexMemoBox _description;
		private Garvanex.Controls.UserControls.GarvanexTextBox _requestTimeOut;
		private Garvanex.Controls.UserControls.GarvanexTextBox _bookmarkTitle;
		private Garvanex.Controls.UserControls.GarvanexCheckBox _requestUserDescription;
		private Garvanex.Controls.UserControls.GarvanexIconEditBox _sendTo;
		private Garvanex.Controls.UserControls.GarvanexGridLookupEditBox _severity;
		private Garvanex.Controls.UserControls.GarvanexCheckBox _alert;
		private Garvanex.Controls.Controls.GarvanexTimeSpanEdit _timeOffset;
		private Garvanex.Controls.Controls.GarvanexPanel Panel;
        private Garvanex.Controls.BaseUserControls.EditorWrapper _timeOffsetWrapper;
	}
}
