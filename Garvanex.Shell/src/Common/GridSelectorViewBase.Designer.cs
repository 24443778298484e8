namespace Garvanex.Shell.Views.Common
{
    partial class GridSelectorViewBase<T>
    {
        /// <summary> 
        /// Необходимая переменная конструктора.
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
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void  InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridSelectorViewBase<T>));
            this._grid = new Garvanex.Controls.Grids.CustomGrid.GarvanexGridControl();
            this._gridView = new Garvanex.Controls.Grids.CustomGrid.GarvanexGridView();
            this._customControlsPanel = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._topTable = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._rightActionLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._edit = new Garvanex.Controls.Controls.GarvanexIconButton();
            this._delete = new Garvanex.Controls.Controls.GarvanexIconButton();
            this._leftActionLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._caption = new Garvanex.Controls.Controls.GarvanexLabel();
            this.garvanexLine1 = new Garvanex.Controls.UserControls.GarvanexLine();
            this.Panel.SuspendLayout();
            this.LeftCommandPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
            this._topTable.SuspendLayout();
            this._rightActionLayout.SuspendLayout();
            this._leftActionLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel
            // 
            this.Panel.Controls.Add(this.garvanexLine1);
            this.Panel.Controls.Add(this._grid);
            this.Panel.Controls.Add(this._topTable);
            this.Panel.Size = new System.Drawing.Size(657, 436);
            // 
            // LeftCommandPanel
            // 
            this.LeftCommandPanel.Controls.Add(this._customControlsPanel);
            this.LeftCommandPanel.Size = new System.Drawing.Size(407, 60);
            // 
            // _grid
            // 
            this._grid.Cursor = System.Windows.Forms.Cursors.Default;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.Location = new System.Drawing.Point(0, 50);
            this._grid.MainView = this._gridView;
            this._grid.Name = "_grid";
            this._grid.Size = new System.Drawing.Size(657, 386);
            this._grid.TabIndex = 0;
            this._grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gridView});
            // 
            // _gridView
            // 
            this._gridView.AllowGroupSelectionWhenNoChildrenSelected = false;
            this._gridView.DrawGroupLines = false;
            this._gridView.GridControl = this._grid;
            this._gridView.HotTrackBackColor = System.Drawing.Color.Empty;
            this._gridView.IsGroupHotTrackEnabled = true;
            this._gridView.IsHotTrackEnabled = true;
            this._gridView.MinRowHeight = 0;
            this._gridView.Name = "_gridView";
            this._gridView.NoDataText = null;
            this._gridView.QuickSearchGridColumn = null;
            // 
            // _customControlsPanel
            // 
            this._customControlsPanel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.PanelTransparent;
            this._customControlsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._customControlsPanel.Location = new System.Drawing.Point(0, 0);
            this._customControlsPanel.Margin = new System.Windows.Forms.Padding(0);
            this._customControlsPanel.Name = "_customControlsPanel";
            this._customControlsPanel.Padding = new System.Windows.Forms.Padding(15, 10, 15, 10);
            this._customControlsPanel.Size = new System.Drawing.Size(407, 60);
            this._customControlsPanel.TabIndex = 5;
            // 
            // _topTable
            // 
            this._topTable.AutoSize = true;
            this._topTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._topTable.ColumnCount = 3;
            this._topTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._topTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._topTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._topTable.Controls.Add(this._rightActionLayout, 2, 0);
            this._topTable.Controls.Add(this._leftActionLayout, 0, 0);
            this._topTable.Dock = System.Windows.Forms.DockStyle.Top;
            this._topTable.Location = new System.Drawing.Point(0, 0);
            this._topTable.Margin = new System.Windows.Forms.Padding(0);
            this._topTable.MinimumSize = new System.Drawing.Size(190, 0);
            this._topTable.Name = "_topTable";
            this._topTable.RowCount = 1;
            this._topTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._topTable.Size = new System.Drawing.Size(657, 50);
            this._topTable.TabIndex = 6;
            // 
            // _rightActionLayout
            // 
            this._rightActionLayout.AutoSize = true;
            this._rightActionLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._rightActionLayout.Controls.Add(this._edit);
            this._rightActionLayout.Controls.Add(this._delete);
            this._rightActionLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.PanelGradient;
            this._rightActionLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rightActionLayout.Location = new System.Drawing.Point(535, 0);
            this._rightActionLayout.Margin = new System.Windows.Forms.Padding(0);
            this._rightActionLayout.Name = "_rightActionLayout";
            this._rightActionLayout.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this._rightActionLayout.Size = new System.Drawing.Size(122, 50);
            this._rightActionLayout.TabIndex = 1;
            this._rightActionLayout.WrapContents = false;
            // 
            // _edit
            // 
            this._edit.Appearance.DisabledImage = ((System.Drawing.Image)(resources.GetObject("_edit.Appearance.DisabledImage")));
            this._edit.Appearance.HoverImage = ((System.Drawing.Image)(resources.GetObject("_edit.Appearance.HoverImage")));
            this._edit.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_edit.Appearance.Image")));
            this._edit.Appearance.PressedImage = ((System.Drawing.Image)(resources.GetObject("_edit.Appearance.PressedImage")));
            this._edit.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._edit.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ButtonTransparent;
            this._edit.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Task;
            this._edit.DialogResult = System.Windows.Forms.DialogResult.None;
            this._edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._edit.Image = Images.icon_16_details;
            this._edit.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this._edit.Inflate = 0;
            this._edit.IsRounded = false;
            this._edit.Location = new System.Drawing.Point(15, 10);
            this._edit.Margin = new System.Windows.Forms.Padding(5);
            this._edit.MinimumSize = new System.Drawing.Size(0, 30);
            this._edit.Name = "_edit";
            this._edit.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this._edit.Size = new System.Drawing.Size(41, 30);
            this._edit.TabIndex = 0;
            // 
            // _delete
            // 
            this._delete.Appearance.DisabledImage = ((System.Drawing.Image)(resources.GetObject("_delete.Appearance.DisabledImage")));
            this._delete.Appearance.HoverImage = ((System.Drawing.Image)(resources.GetObject("_delete.Appearance.HoverImage")));
            this._delete.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_delete.Appearance.Image")));
            this._delete.Appearance.PressedImage = ((System.Drawing.Image)(resources.GetObject("_delete.Appearance.PressedImage")));
            this._delete.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._delete.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ButtonTransparent;
            this._delete.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Task;
            this._delete.DialogResult = System.Windows.Forms.DialogResult.None;
            this._delete.Dock = System.Windows.Forms.DockStyle.Fill;
            this._delete.Image = Images.icon_16_delete;
            this._delete.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this._delete.Inflate = 0;
            this._delete.IsRounded = false;
            this._delete.Location = new System.Drawing.Point(66, 10);
            this._delete.Margin = new System.Windows.Forms.Padding(5);
            this._delete.MinimumSize = new System.Drawing.Size(0, 30);
            this._delete.Name = "_delete";
            this._delete.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this._delete.Size = new System.Drawing.Size(41, 30);
            this._delete.TabIndex = 1;
            // 
            // _leftActionLayout
            // 
            this._leftActionLayout.AutoSize = true;
            this._leftActionLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._leftActionLayout.Controls.Add(this._caption);
            this._leftActionLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.PanelGradient;
            this._leftActionLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._leftActionLayout.Location = new System.Drawing.Point(0, 0);
            this._leftActionLayout.Margin = new System.Windows.Forms.Padding(0);
            this._leftActionLayout.Name = "_leftActionLayout";
            this._leftActionLayout.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this._leftActionLayout.Size = new System.Drawing.Size(129, 50);
            this._leftActionLayout.TabIndex = 0;
            this._leftActionLayout.WrapContents = false;
            // 
            // _caption
            // 
            this._caption.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._caption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.LabelTransparent;
            this._caption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.DropDownItem;
            this._caption.Dock = System.Windows.Forms.DockStyle.Fill;
            this._caption.Location = new System.Drawing.Point(15, 10);
            this._caption.Margin = new System.Windows.Forms.Padding(5);
            this._caption.MinimumSize = new System.Drawing.Size(0, 30);
            this._caption.Name = "_caption";
            this._caption.Size = new System.Drawing.Size(99, 30);
            this._caption.TabIndex = 1;
            this._caption.Text = "[_caption.Text]";
            // 
            // garvanexLine1
            // 
            this.garvanexLine1.AutoSize = true;
            this.garvanexLine1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.garvanexLine1.Dock = System.Windows.Forms.DockStyle.Top;
            this.garvanexLine1.LineWidth = 1;
            this.garvanexLine1.Location = new System.Drawing.Point(0, 50);
            this.garvanexLine1.Name = "garvanexLine1";
            this.garvanexLine1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            this.garvanexLine1.Size = new System.Drawing.Size(657, 1);
            this.garvanexLine1.TabIndex = 7;
            // 
            // GridSelectorViewBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GridSelectorViewBase";
            this.Size = new System.Drawing.Size(657, 497);
            this.Panel.ResumeLayout(false);
            this.Panel.PerformLayout();
            this.LeftCommandPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
            this._topTable.ResumeLayout(false);
            this._topTable.PerformLayout();
            this._rightActionLayout.ResumeLayout(false);
            this._rightActionLayout.PerformLayout();
            this._leftActionLayout.ResumeLayout(false);
            this._leftActionLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected Garvanex.Controls.Grids.CustomGrid.GarvanexGridControl _grid;
        protected Garvanex.Controls.Grids.CustomGrid.GarvanexGridView _gridView;
        protected Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _customControlsPanel;
        protected Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _topTable;
        protected Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _rightActionLayout;
        private Garvanex.Controls.Controls.GarvanexIconButton _edit;
        protected Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _leftActionLayout;
        protected Garvanex.Controls.Controls.GarvanexLabel _caption;
        private Garvanex.Controls.Controls.GarvanexIconButton _delete;
        private Garvanex.Controls.UserControls.GarvanexLine garvanexLine1;
    }
}
