namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using Garvanex.Controls.Controls;
    using Garvanex.Controls.Helpers;
    using Garvanex.Controls.UserControls;
    using DevExpress.XtraEditors;
    using Images = Garvanex.Shell.Images;

    public partial class DefinitionsPageView : GarvanexXtraView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DefinitionsPageView));
            this._warning = new Garvanex.Controls.UserControls.GarvanexBorder();
            this._warningLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this._refresh = new Garvanex.Controls.Controls.GarvanexNewHeaderIconButton();
            this._splitter = new Garvanex.Controls.Controls.GarvanexSplitterControl();
            this._editorHolder = new Garvanex.Views.PlaceHolderView();
            this._itemsTreeView = new ItemsTreeView();
            this._warning.Panel.SuspendLayout();
            this._warning.SuspendLayout();
            this._header.ControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _warning
            // 
            this._warning.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._warning.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this._warning, "_warning");
            this._warning.Borders = ((Garvanex.Controls.UserControls.Borders)((Garvanex.Controls.UserControls.Borders.Left | Garvanex.Controls.UserControls.Borders.Right)));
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
            this._warningLabel.GarvanexControlProperties.ControlStyle = ControlStyleKind.ControlTitleFontStyle;
            this._warningLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.StyleWithImageRight;
            this._warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this._warningLabel.Name = "_warningLabel";
            // 
            // _header
            // 
            resources.ApplyResources(this._header, "_header");
            this._header.ControlPanel.BackColor = System.Drawing.Color.Transparent;
            this._header.ControlPanel.Controls.Add(this._refresh);
            resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
            this._header.ControlPanel.Name = "Panel";
            this._header.DrawLine = ((bool?)(((bool)(true))));
            this._header.IsFormHeader = true;
            this._header.Name = "_header";
            // 
            // _refresh
            // 
            this._refresh.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this._refresh.Appearance.ForeColor = System.Drawing.Color.White;
            this._refresh.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_refresh.Appearance.Image")));
            this._refresh.Appearance.Options.UseDisabledImage = true;
            this._refresh.Appearance.Options.UseForeColor = true;
            this._refresh.Appearance.Options.UseHoverImage = true;
            this._refresh.Appearance.Options.UseImage = true;
            this._refresh.Appearance.Options.UsePressedImage = true;
            this._refresh.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._refresh.DialogResult = System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this._refresh, "_refresh");
            this._refresh.Image = Images.icon_16_refresh;
            this._refresh.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this._refresh.IndentBetweenImageAndText = 2;
            this._refresh.Name = "_refresh";
            // 
            // _splitter
            // 
            resources.ApplyResources(this._splitter, "_splitter");
            this._splitter.Name = "_splitter";
            this._splitter.TabStop = false;
            // 
            // _editorHolder
            // 
            resources.ApplyResources(this._editorHolder, "_editorHolder");
            this._editorHolder.Name = "_editorHolder";
            this._editorHolder.UseDefaultBindings = true;
            // 
            // _itemsTreeView
            // 
            resources.ApplyResources(this._itemsTreeView, "_itemsTreeView");
            this._itemsTreeView.Name = "_itemsTreeView";
            // 
            // DefinitionsPageView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._itemsTreeView);
            this.Controls.Add(this._splitter);
            this.Controls.Add(this._editorHolder);
            this.Controls.Add(this._warning);
            this.Controls.Add(this._header);
            this.Name = "DefinitionsPageView";
            this._warning.Panel.ResumeLayout(false);
            this._warning.ResumeLayout(false);
            this._warning.PerformLayout();
            this._header.ControlPanel.ResumeLayout(false);
            this._header.ControlPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private GarvanexSplitterControl _splitter;

        private GarvanexBorder _warning;
        private GarvanexLabel _warningLabel;
        private Garvanex.Views.PlaceHolderView _editorHolder;
        private GarvanexViewHeaderControl _header;
        private GarvanexNewHeaderIconButton _refresh;
        private ItemsTreeView _itemsTreeView;
    }
}
