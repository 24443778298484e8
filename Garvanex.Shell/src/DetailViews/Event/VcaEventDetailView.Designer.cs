namespace Garvanex.Shell.Views.DetailViews.Event
{
    partial class VcaEventDetailView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VcaEventDetailView));
            this.Table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._vca = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._eventType = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._reload = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._source = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._title = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this.Scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this.Panel = new Garvanex.Controls.Controls.GarvanexPanel();
            this._warning = new Garvanex.Controls.UserControls.GarvanexBorder();
            this._warningLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            this._warning.Panel.SuspendLayout();
            this._warning.SuspendLayout();
            this.Table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._vca.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._eventType.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._source.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).BeginInit();
            this.Scrollable.Panel.SuspendLayout();
            this.Scrollable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).BeginInit();
            this.Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Table
            // 
            resources.ApplyResources(this.Table, "Table");
            this.Table.Controls.Add(this._vca, 0, 3);
            this.Table.Controls.Add(this._eventType, 0, 0);
            this.Table.Controls.Add(this._reload, 0, 4);
            this.Table.Controls.Add(this._source, 0, 2);
            this.Table.Controls.Add(this._title, 0, 1);
            this.Table.LineColor = System.Drawing.Color.Empty;
            this.Table.LineWidth = 0F;
            this.Table.Name = "Table";
            // 
            // _vca
            // 
            resources.ApplyResources(this._vca, "_vca");
            this._vca.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._vca.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._vca.IconTextEditProperties.Image = null;
            this._vca.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._vca.IconTextEditProperties.ReadOnly = true;
            this._vca.IsButtonVisible = true;
            this._vca.Name = "_vca";
            // 
            // _eventType
            // 
            resources.ApplyResources(this._eventType, "_eventType");
            this._eventType.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._eventType.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._eventType.IconTextEditProperties.Image = null;
            this._eventType.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._eventType.IconTextEditProperties.ReadOnly = true;
            this._eventType.IsButtonVisible = true;
            this._eventType.Name = "_eventType";
            // 
            // _reload
            // 
            resources.ApplyResources(this._reload, "_reload");
            this._reload.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.TransparentButton;
            this._reload.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TransparentButton;
            this._reload.Name = "_reload";
            this._reload.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // _source
            // 
            resources.ApplyResources(this._source, "_source");
            this._source.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._source.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._source.IconTextEditProperties.Image = null;
            this._source.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._source.IconTextEditProperties.ReadOnly = true;
            this._source.IsButtonVisible = true;
            this._source.Name = "_source";
            // 
            // _title
            // 
            resources.ApplyResources(this._title, "_title");
            this._title.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._title.Name = "_title";
            // 
            // Scrollable
            // 
            this.Scrollable.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.Scrollable, "Scrollable");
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
            // _warning
            // 
            this._warning.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._warning.Appearance.Options.UseBackColor = true;
            this._warning.AutoSize = true;
            this._warning.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._warning.Borders = (Garvanex.Controls.UserControls.Borders)(Garvanex.Controls.UserControls.Borders.Top | Garvanex.Controls.UserControls.Borders.Custom);
            this._warning.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._warning.Margin = new System.Windows.Forms.Padding(0);
            this._warning.Name = "_warning";
            this._warning.TabIndex = 2;
            // 
            // _warning.Panel
            // 
            this._warning.Panel.AutoSize = true;
            this._warning.Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._warning.Panel.BackColor = System.Drawing.Color.Transparent;
            this._warning.Panel.Controls.Add(this._warningLabel);
            this._warning.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._warning.Panel.Margin = new System.Windows.Forms.Padding(0);
            this._warning.Panel.Name = "Panel";
            this._warning.Panel.Padding = new System.Windows.Forms.Padding(5);
            // 
            // _warningLabel
            // 
            this._warningLabel.Appearance.Image = global::Garvanex.Shell.Images.icon_16_yellow_alert;
            this._warningLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this._warningLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._warningLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GroupControlCaption;
            this._warningLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.GroupControlCaption;
            this._warningLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this._warningLabel.Margin = new System.Windows.Forms.Padding(5);
            this._warningLabel.Name = "_warningLabel";
            this._warningLabel.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this._warningLabel.TabIndex = 0;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Scrollable);
            this.Controls.Add(this._warning);
            this.Name = "VcaEventDetailView";
            this.Table.ResumeLayout(false);
            this.Table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._vca.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._eventType.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._source.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).EndInit();
            this.Scrollable.Panel.ResumeLayout(false);
            this.Scrollable.Panel.PerformLayout();
            this.Scrollable.ResumeLayout(false);
            this.Scrollable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).EndInit();
            this.Panel.ResumeLayout(false);
            this.Panel.PerformLayout();
            this._warning.Panel.ResumeLayout(false);
            this._warning.Panel.PerformLayout();
            this._warning.ResumeLayout(false);
            this._warning.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel Table;
        private Garvanex.Controls.UserControls.GarvanexBorder _warning;
        private Garvanex.Controls.Controls.GarvanexLabel _warningLabel;
        private Garvanex.Controls.UserControls.GarvanexTextBox _title;
        private Garvanex.Controls.UserControls.GarvanexIconEditBox _source;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _reload;
        private Garvanex.Controls.Controls.GarvanexScrollableControl Scrollable;
        protected Garvanex.Controls.UserControls.GarvanexIconEditBox _eventType;
        private Garvanex.Controls.Controls.GarvanexPanel Panel;
        private Garvanex.Controls.UserControls.GarvanexIconEditBox _vca;
    }
}
