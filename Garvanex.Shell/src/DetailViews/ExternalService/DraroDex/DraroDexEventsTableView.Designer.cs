namespace Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex
{
    partial class DraroDexEventsTableView
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DraroDexEventsTableView));
            this._grid = new Garvanex.Controls.Grids.CustomGrid.GarvanexGridControl();
            this._gridView = new Garvanex.Controls.Grids.CustomGrid.GarvanexGridView();
            this._topTable = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._rightActionLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._delete = new Garvanex.Controls.Controls.GarvanexIconButton();
            this._leftActionLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._new = new Garvanex.Controls.Controls.GarvanexDropDownButton();
            this._caption = new Garvanex.Controls.Controls.GarvanexLabel();
            this.garvanexLine1 = new Garvanex.Controls.UserControls.GarvanexLine();
            this.garvanexLine2 = new Garvanex.Controls.UserControls.GarvanexLine();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
            this._topTable.SuspendLayout();
            this._rightActionLayout.SuspendLayout();
            this._leftActionLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // _grid
            // 
            this._grid.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this._grid, "_grid");
            this._grid.MainView = this._gridView;
            this._grid.Name = "_grid";
            this._grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gridView});
            // 
            // _gridView
            // 
            this._gridView.AllowGroupSelectionWhenNoChildrenSelected = false;
            this._gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._gridView.DrawGroupLines = false;
            this._gridView.EnableInvertSelection = null;
            this._gridView.GridControl = this._grid;
            this._gridView.HotTrackBackColor = System.Drawing.Color.Empty;
            this._gridView.IsGroupHotTrackEnabled = true;
            this._gridView.IsHotTrackEnabled = true;
            this._gridView.MaxRowHeight = 0;
            this._gridView.MinRowHeight = 0;
            this._gridView.Name = "_gridView";
            this._gridView.NoDataText = null;
            this._gridView.QuickSearchGridColumn = null;
            // 
            // _topTable
            // 
            resources.ApplyResources(this._topTable, "_topTable");
            this._topTable.Controls.Add(this._rightActionLayout, 2, 0);
            this._topTable.Controls.Add(this._leftActionLayout, 0, 0);
            this._topTable.LineColor = System.Drawing.Color.Empty;
            this._topTable.LineWidth = 0F;
            this._topTable.Name = "_topTable";
            // 
            // _rightActionLayout
            // 
            resources.ApplyResources(this._rightActionLayout, "_rightActionLayout");
            this._rightActionLayout.Controls.Add(this._delete);
            this._rightActionLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Transparent;
            this._rightActionLayout.Name = "_rightActionLayout";
            // 
            // _delete
            // 
            this._delete.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_delete.Appearance.Image")));
            this._delete.Appearance.Options.UseDisabledImage = true;
            this._delete.Appearance.Options.UseHoverImage = true;
            this._delete.Appearance.Options.UseImage = true;
            this._delete.Appearance.Options.UsePressedImage = true;
            resources.ApplyResources(this._delete, "_delete");
            this._delete.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            this._delete.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.IconButton;
            this._delete.DialogResult = System.Windows.Forms.DialogResult.None;
            this._delete.Image = Images.icon_16_delete;
            this._delete.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this._delete.Name = "_delete";
            // 
            // _leftActionLayout
            // 
            resources.ApplyResources(this._leftActionLayout, "_leftActionLayout");
            this._leftActionLayout.Controls.Add(this._new);
            this._leftActionLayout.Controls.Add(this._caption);
            this._leftActionLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Transparent;
            this._leftActionLayout.Name = "_leftActionLayout";
            // 
            // _new
            // 
            resources.ApplyResources(this._new, "_new");
            this._new.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Button;
            this._new.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.DropDownButton;
            this._new.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
            this._new.ImageOptions.Image = Images.icon_16_add;
            this._new.Name = "_new";
            // 
            // _caption
            // 
            resources.ApplyResources(this._caption, "_caption");
            this._caption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._caption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Caption;
            this._caption.Name = "_caption";
            // 
            // garvanexLine1
            // 
            resources.ApplyResources(this.garvanexLine1, "garvanexLine1");
            this.garvanexLine1.LineWidth = 1;
            this.garvanexLine1.Name = "garvanexLine1";
            this.garvanexLine1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // garvanexLine2
            // 
            resources.ApplyResources(this.garvanexLine2, "garvanexLine2");
            this.garvanexLine2.LineWidth = 1;
            this.garvanexLine2.Name = "garvanexLine2";
            this.garvanexLine2.Orientation = Garvanex.Controls.Editors.Orientation.Vertical;
            // 
            // DraroDexEventsTableView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._grid);
            this.Controls.Add(this.garvanexLine2);
            this.Controls.Add(this.garvanexLine1);
            this.Controls.Add(this._topTable);
            this.Name = "DraroDexEventsTableView";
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
        protected Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _topTable;
        protected Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _rightActionLayout;
        protected Garvanex.Controls.Controls.GarvanexIconButton _delete;
        protected Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _leftActionLayout;
        protected Garvanex.Controls.Controls.GarvanexLabel _caption;
        protected Garvanex.Controls.UserControls.GarvanexLine garvanexLine1;
        private Garvanex.Controls.UserControls.GarvanexLine garvanexLine2;
        private Controls.Controls.GarvanexDropDownButton _new;
    }
}
