using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors.GlyphSkinnedMemoEdit;
using Garvanex.Controls.Editors.GlyphSkinnedTextEdit;
using Garvanex.Controls.Grids.CustomTreeList;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;

namespace Garvanex.Shell.Views.Common.JsonTree
{
    partial class JsonTreeView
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JsonTreeView));
            this._treeList = new GarvanexTreeList2();
            this._textColumn = new Garvanex.Controls.Grids.CustomTreeList.GarvanexTreeListColumn();
            this._textEdit = new Garvanex.Controls.Editors.GlyphSkinnedTextEdit.RepositoryItemGlyphSkinnedTextEdit();
            this._memoEdit = new Garvanex.Controls.Editors.GlyphSkinnedMemoEdit.RepositoryItemGlyphSkinnedMemoEdit();
            this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this.garvanexTableLayoutPanel3 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._refresh = new Garvanex.Controls.Controls.GarvanexNewHeaderIconButton();
            ((System.ComponentModel.ISupportInitialize)(this._treeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._textEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._memoEdit)).BeginInit();
            this._header.ControlPanel.SuspendLayout();
            this.garvanexTableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // _treeList
            // 
            this._treeList.Appearance.Empty.BackColor = System.Drawing.Color.Transparent;
            this._treeList.Appearance.Empty.Options.UseBackColor = true;
            this._treeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(251, 253, 251);
            this._treeList.Appearance.FocusedRow.Options.UseBackColor = true;
            this._treeList.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this._treeList.Appearance.HeaderPanel.ForeColor = System.Drawing.Color.Gray;
            this._treeList.Appearance.HeaderPanel.Options.UseFont = true;
            this._treeList.Appearance.HeaderPanel.Options.UseForeColor = true;
            this._treeList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(251, 253, 251);
            this._treeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this._treeList.Appearance.Row.BackColor = System.Drawing.Color.Transparent;
            this._treeList.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 10.5F);
            this._treeList.Appearance.Row.Options.UseBackColor = true;
            this._treeList.Appearance.Row.Options.UseFont = true;
            this._treeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(204, 236, 215);
            this._treeList.Appearance.SelectedRow.Options.UseBackColor = true;
            this._treeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._textColumn});
            this._treeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeList.HotTrackBackColor = System.Drawing.Color.FromArgb(251, 253, 251);
            this._treeList.IsHotTrackEnabled = true;
            this._treeList.KeyFieldName = "Id";
            this._treeList.Location = new System.Drawing.Point(0, 51);
            this._treeList.Name = "_treeList";
            this._treeList.NoDataText = null;
            this._treeList.OptionsBehavior.AutoPopulateColumns = false;
            this._treeList.OptionsBehavior.Editable = false;
            this._treeList.OptionsBehavior.PopulateServiceColumns = true;
            this._treeList.OptionsBehavior.ReadOnly = true;
            this._treeList.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
            this._treeList.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.True;
            this._treeList.OptionsCustomization.AllowBandMoving = false;
            this._treeList.OptionsCustomization.AllowColumnMoving = false;
            this._treeList.OptionsCustomization.AllowQuickHideColumns = false;
            this._treeList.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this._treeList.OptionsFilter.AllowFilterEditor = false;
            this._treeList.OptionsFilter.ShowAllValuesInCheckedFilterPopup = false;
            this._treeList.OptionsLayout.AddNewColumns = false;
            this._treeList.OptionsMenu.EnableColumnMenu = false;
            this._treeList.OptionsMenu.EnableFooterMenu = false;
            this._treeList.OptionsMenu.ShowAutoFilterRowItem = false;
            this._treeList.OptionsNavigation.AutoMoveRowFocus = true;
            this._treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._treeList.OptionsView.AllowGlyphSkinning = true;
            this._treeList.OptionsView.AllowHtmlDrawHeaders = true;
            this._treeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            this._treeList.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.True;
            this._treeList.OptionsView.ShowColumns = false;
            this._treeList.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.ShowAlways;
            this._treeList.OptionsView.ShowHorzLines = false;
            this._treeList.OptionsView.ShowIndicator = false;
            this._treeList.OptionsView.ShowVertLines = false;
            this._treeList.ParentFieldName = "ParentId";
            this._treeList.PreviewFieldName = "Preview";
            this._treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._memoEdit,
            this._textEdit});
            this._treeList.RowHeight = 32;
            this._treeList.Size = new System.Drawing.Size(910, 424);
            this._treeList.TabIndex = 0;
            // 
            // _textColumn
            // 
            this._textColumn.Caption = "TEXT";
            this._textColumn.ColumnEdit = this._textEdit;
            this._textColumn.FieldName = "Text";
            this._textColumn.Name = "_textColumn";
            this._textColumn.OptionsColumn.AllowEdit = false;
            this._textColumn.OptionsColumn.ReadOnly = true;
            this._textColumn.OptionsFilter.AllowAutoFilter = false;
            this._textColumn.OptionsFilter.AllowFilter = false;
            this._textColumn.Visible = true;
            this._textColumn.VisibleIndex = 0;
            // 
            // _textEdit
            // 
            this._textEdit.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this._textEdit.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.False;
            this._textEdit.AutoHeight = false;
            this._textEdit.IsInstantUpdate = false;
            this._textEdit.Name = "_textEdit";
            this._textEdit.StringImageProvider = null;
            // 
            // _memoEdit
            // 
            this._memoEdit.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this._memoEdit.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.False;
            this._memoEdit.Name = "_memoEdit";
            this._memoEdit.StringImageProvider = null;
            // 
            // _header
            // 
            this._header.AutoSize = true;
            this._header.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // 
            // _header.ControlPanel
            // 
            this._header.ControlPanel.AutoSize = true;
            this._header.ControlPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._header.ControlPanel.BackColor = System.Drawing.Color.Transparent;
            this._header.ControlPanel.Controls.Add(this.garvanexTableLayoutPanel3);
            this._header.ControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header.ControlPanel.Location = new System.Drawing.Point(0, 0);
            this._header.ControlPanel.Margin = new System.Windows.Forms.Padding(0);
            this._header.ControlPanel.MinimumSize = new System.Drawing.Size(10, 0);
            this._header.ControlPanel.Name = "Panel";
            this._header.ControlPanel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this._header.ControlPanel.Size = new System.Drawing.Size(36, 30);
            this._header.ControlPanel.TabIndex = 17;
            this._header.Dock = System.Windows.Forms.DockStyle.Top;
            this._header.DrawLine = true;
            this._header.IsFormHeader = true;
            this._header.Location = new System.Drawing.Point(0, 0);
            this._header.Margin = new System.Windows.Forms.Padding(0);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(910, 51);
            this._header.TabIndex = 1;
            this._header.Text = "[Caption]";
            // 
            // garvanexTableLayoutPanel3
            // 
            this.garvanexTableLayoutPanel3.AutoSize = true;
            this.garvanexTableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.garvanexTableLayoutPanel3.ColumnCount = 3;
            this.garvanexTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.garvanexTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.garvanexTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.garvanexTableLayoutPanel3.Controls.Add(this._refresh, 1, 1);
            this.garvanexTableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.garvanexTableLayoutPanel3.LineColor = System.Drawing.Color.Empty;
            this.garvanexTableLayoutPanel3.LineWidth = 0F;
            this.garvanexTableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.garvanexTableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.garvanexTableLayoutPanel3.Name = "garvanexTableLayoutPanel3";
            this.garvanexTableLayoutPanel3.RowCount = 3;
            this.garvanexTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.garvanexTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.garvanexTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.garvanexTableLayoutPanel3.Size = new System.Drawing.Size(30, 30);
            this.garvanexTableLayoutPanel3.TabIndex = 17;
            // 
            // _refresh
            // 
            this._refresh.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this._refresh.Appearance.ForeColor = System.Drawing.Color.White;
            this._refresh.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_refresh.Appearance.Image")));
            this._refresh.Appearance.Options.UseDisabledImage = true;
            this._refresh.Appearance.Options.UseForeColor = true;
            this._refresh.Appearance.Options.UseHoverImage = true;
            this._refresh.Appearance.Options.UseImage = true;
            this._refresh.Appearance.Options.UsePressedImage = true;
            this._refresh.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._refresh.DialogResult = System.Windows.Forms.DialogResult.None;
            this._refresh.Dock = System.Windows.Forms.DockStyle.Left;
            this._refresh.Image = global::Garvanex.Shell.Images.icon_16_refresh;
            this._refresh.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this._refresh.IndentBetweenImageAndText = 2;
            this._refresh.Location = new System.Drawing.Point(0, 0);
            this._refresh.Margin = new System.Windows.Forms.Padding(0);
            this._refresh.Name = "_refresh";
            this._refresh.Padding = new System.Windows.Forms.Padding(5);
            this._refresh.Size = new System.Drawing.Size(30, 30);
            this._refresh.TabIndex = 0;
            this._refresh.Visible = false;
            // 
            // JsonTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._treeList);
            this.Controls.Add(this._header);
            this.Name = "JsonTreeView";
            this.Size = new System.Drawing.Size(910, 475);
            ((System.ComponentModel.ISupportInitialize)(this._treeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._textEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._memoEdit)).EndInit();
            this._header.ControlPanel.ResumeLayout(false);
            this._header.ControlPanel.PerformLayout();
            this.garvanexTableLayoutPanel3.ResumeLayout(false);
            this.garvanexTableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private GarvanexTreeList2 _treeList;
        private GarvanexTreeListColumn _textColumn;
        private RepositoryItemGlyphSkinnedMemoEdit _memoEdit;
        private GarvanexViewHeaderControl _header;
        private RepositoryItemGlyphSkinnedTextEdit _textEdit;
        private GarvanexTableLayoutPanel garvanexTableLayoutPanel3;
        private GarvanexNewHeaderIconButton _refresh;
    }
}
