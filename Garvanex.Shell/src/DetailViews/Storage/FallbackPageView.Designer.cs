namespace Garvanex.Shell.Views.DetailViews.Storage
{
    partial class FallbackPageView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FallbackPageView));
            this.garvanexViewHeaderControl1 = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this._scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._panel = new Garvanex.Controls.Controls.GarvanexPanel();
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._fallbackActivationTimeoutLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            this._intro = new Garvanex.Controls.Controls.GarvanexLabel();
            this._fallbackActivationTimeoutNote = new Garvanex.Controls.Controls.GarvanexLabel();
            this._fallbackActivationTimeout = new Garvanex.Controls.Controls.GarvanexTextEdit();
            this._scrollable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._panel)).BeginInit();
            this._panel.SuspendLayout();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fallbackActivationTimeout.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // garvanexViewHeaderControl1
            // 
            resources.ApplyResources(this.garvanexViewHeaderControl1, "garvanexViewHeaderControl1");
            resources.ApplyResources(this.garvanexViewHeaderControl1.ControlPanel, "garvanexViewHeaderControl1.Panel");
            this.garvanexViewHeaderControl1.ControlPanel.Name = "Panel";
            this.garvanexViewHeaderControl1.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Link;
            this.garvanexViewHeaderControl1.IsFormHeader = true;
            this.garvanexViewHeaderControl1.Name = "garvanexViewHeaderControl1";
            // 
            // scrollable
            // 
            this._scrollable.Panel.Controls.Add(this._panel);
            resources.ApplyResources(this._scrollable, "_scrollable");
            this._scrollable.Name = "_scrollable";
            this._scrollable.TabStop = false;
            // 
            // panel
            // 
            resources.ApplyResources(this._panel, "_panel");
            this._panel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._panel.ContentImageOffset = new System.Drawing.Point(0, 0);
            this._panel.Controls.Add(this._table);
            this._panel.Name = "_panel";
            this._panel.OverrideGetPreferredSize = true;
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._fallbackActivationTimeoutLabel, 0, 1);
            this._table.Controls.Add(this._intro, 0, 0);
            this._table.Controls.Add(this._fallbackActivationTimeoutNote, 0, 2);
            this._table.Controls.Add(this._fallbackActivationTimeout, 1, 1);
            this._table.Name = "_table";
            // 
            // _fallbackActivationTimeoutLabel
            // 
            this._fallbackActivationTimeoutLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FieldLabel;
            this._fallbackActivationTimeoutLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Label;
            resources.ApplyResources(this._fallbackActivationTimeoutLabel, "_fallbackActivationTimeoutLabel");
            this._fallbackActivationTimeoutLabel.Name = "_fallbackActivationTimeoutLabel";
            // 
            // _intro
            // 
            resources.ApplyResources(this._intro, "_intro");
            this._table.SetColumnSpan(this._intro, 5);
            this._intro.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._intro.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Label;
            this._intro.Name = "_intro";
            // 
            // _fallbackActivationTimeoutNote
            // 
            this._fallbackActivationTimeoutNote.Appearance.Image = global::Garvanex.Shell.Images.icon_16_yellow_alert;
            this._fallbackActivationTimeoutNote.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            resources.ApplyResources(this._fallbackActivationTimeoutNote, "_fallbackActivationTimeoutNote");
            this._table.SetColumnSpan(this._fallbackActivationTimeoutNote, 5);
            this._fallbackActivationTimeoutNote.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.LabelBailNote;
            this._fallbackActivationTimeoutNote.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.SeverityLabel;
            this._fallbackActivationTimeoutNote.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this._fallbackActivationTimeoutNote.Name = "_fallbackActivationTimeoutNote";
            // 
            // _fallbackActivationTimeout
            // 
            this._fallbackActivationTimeout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FieldEditor;
            this._fallbackActivationTimeout.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TextEdit;
            resources.ApplyResources(this._fallbackActivationTimeout, "_fallbackActivationTimeout");
            this._fallbackActivationTimeout.Name = "_fallbackActivationTimeout";
            this._fallbackActivationTimeout.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("_fallbackActivationTimeout.Properties.Mask.AutoComplete")));
            this._fallbackActivationTimeout.Properties.Mask.EditMask = resources.GetString("_fallbackActivationTimeout.Properties.Mask.EditMask");
            this._fallbackActivationTimeout.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("_fallbackActivationTimeout.Properties.Mask.MaskType")));
            this._fallbackActivationTimeout.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("_fallbackActivationTimeout.Properties.Mask.ShowPlaceHolders")));
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._scrollable);
            this.Controls.Add(this.garvanexViewHeaderControl1);
            this.Name = "FallbackPageView";
            this._scrollable.ResumeLayout(false);
            this._scrollable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._panel)).EndInit();
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fallbackActivationTimeout.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Garvanex.Controls.UserControls.GarvanexViewHeaderControl garvanexViewHeaderControl1;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.Controls.GarvanexLabel _intro;
        private Garvanex.Controls.Controls.GarvanexScrollableControl _scrollable;
        private Garvanex.Controls.Controls.GarvanexPanel _panel;
        private Garvanex.Controls.Controls.GarvanexLabel _fallbackActivationTimeoutNote;
        private Garvanex.Controls.Controls.GarvanexTextEdit _fallbackActivationTimeout;
        private Garvanex.Controls.Controls.GarvanexLabel _fallbackActivationTimeoutLabel;
    }
}
