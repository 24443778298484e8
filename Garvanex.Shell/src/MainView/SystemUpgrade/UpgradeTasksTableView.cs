/*
 * Shows upgrade or hotfix tasks in a read-only, multi-select grid and connects four action buttons
 * to commands on the bound view model. The constructor builds the controls and the grid columns.
 * BindViewModel attaches the row-visibility rule, the data sources, the search handler, the
 * command bindings and a list-change listener, and UnbindViewModel detaches them again. Column
 * widths are fitted by BestFit, which is called both from binding and from list changes and is
 * gated by the shared _fitApplied flag. Key presses reach the grid through the
 * IInputEventPerformer methods.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using static Garvanex.Controls.UiGlobals;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Controls.Controls;
using Garvanex.Shell.Properties;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvanex.Shell.Views.MainView.SystemUpgrade
{
    /// <summary>
    /// Grid of upgrade or hotfix tasks with action buttons. UpgradeType must be set before the view
    /// model is bound, because BindViewModel reads it for the button captions and command
    /// parameters.
    /// </summary>
    public class UpgradeTasksTableView : GarvanexXtraView, IInputEventPerformer
    {
        /// <summary>
        /// Holds the column definitions made in the constructor. BindViewModel gives it the
        /// row-visibility rule, and UnbindViewModel resets that rule.
        /// </summary>
        protected readonly GridViewBinder GridViewBinder;
        /// <summary>
        /// Receives the view model as its DataSource during binding and null on unbind.
        /// </summary>
        protected readonly GridViewHandler GridViewHandler;

        /// <summary>
        /// Starts false and becomes true only once BestFit runs with at least one item.
        /// UnbindViewModel does not reset it, so a later binding of another model is not fitted
        /// again once this is set.
        /// </summary>
        private bool _fitApplied;

        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected GarvanexGridControl _grid;
        protected GarvanexGridView _gridView;
        protected GarvanexTableLayoutPanel _topTable;
        protected GarvanexFlowLayoutPanel _rightActionLayout;
        protected GarvanexIconButton _delete;
        protected GarvanexFlowLayoutPanel _leftActionLayout;
        protected GarvanexSimpleButton _cancel;
        protected GarvanexLine _line1;
        protected GarvanexSimpleButton _download;
        protected GarvanexSimpleButton _install;
        protected GarvanexSimpleButton _resetConfiguration;

        public UpgradeTasksTableView()
        {
            // Must run first, because every control field used below is created here.
            InitializeComponent();
            _gridView.DefaultUi();

            // Columns are added in the order of the chain, beginning with a filler column named
            // "_dummy", then the image column and the text columns.
            GridViewBinder = new GridViewBinder(_gridView);
            // The Id column's visibility is read from Settings.Default.ShowIds only once, at
            // construction.
            GridViewBinder
                .AddColumn(c =>
                    c.NewFillerColumn(0, "_dummy"))
                .AddColumn(c =>
                    c.NewColumn<UpgradeTaskGridItem, ImageType>(GridColumnType.Image, null, 30,
                            x => x.ImageType)
                        .FormatWith(Globals.Formatters.ImageTypeToHtmlStringFormatter)
                        .AllowHtmlDraw(ImageStore16.ImageCollection)
                        .SetFixedWidth()
                        .Search(false)
                        .Sort(false))
                .AddColumn(c =>
                    c.NewColumn(Resources.UpgradeTasksTableView_TitleColumn, 200, (UpgradeTaskGridItem x) => x.Title)
                        .CompareWith(Comparers.DefaultStringComparer, ColumnSortMode.DisplayText))
                .AddColumn(c =>
                    c.NewColumn(Resources.UpgradeTasksTableView_IdColumn, 75, (UpgradeTaskGridItem x) => x.Id)
                        .FormatWith(Globals.Formatters.IdFormatter)
                        .Do(x => x.GridColumn.Visible = Properties.Settings.Default.ShowIds))
                .AddColumn(c =>
                    c.NewTextColumn(Resources.UpgradeTasksTableView_ConnectionColumn, 100,
                        (UpgradeTaskGridItem x) => x.Connection))
                .AddColumn(c =>
                    c.NewTextColumn(Resources.UpgradeTasksTableView_ProductArchitcureColumn, 100,
                        (UpgradeTaskGridItem x) => x.ProductArchitecture))
                .AddColumn(c =>
                    c.NewTextColumn(Resources.UpgradeTasksTableView_ProductVersionColumn, 100,
                        (UpgradeTaskGridItem x) => x.ProductVersion))
                .AddColumn(c =>
                    c.NewTextColumn(Resources.UpgradeTasksTableView_TargetVersionColumn, 100,
                        (UpgradeTaskGridItem x) => x.TargetVersion))
                .AddColumn(c =>
                    c.NewTextColumn(Resources.UpgradeTasksTableView_UpgradeStatusColumn, 100,
                        (UpgradeTaskGridItem x) => x.Status))
                .AddColumn(c =>
                    c.NewTextColumn(Resources.UpgradeTasksTableView_UpgradeStatusTextColumn, 100,
                        (UpgradeTaskGridItem x) => x.Message))
                .AddColumn(c =>
                    c.NewTextColumn(Resources.UpgradeTasksTableView_ProgressColumn, 100,
                        (UpgradeTaskGridItem x) => x.Progress));
            // Sorting and grouping on Status use the StatusSort field, not the displayed status
            // text.
            GridViewBinder.GetColumn("Status").FieldNameSortGroup = "StatusSort";
            // These grid view settings are applied after the columns are defined.
            _gridView
                .MultiSelect()
                .Readonly()
                .CapitalizeColumnCaptions();

            // Built last, over the same grid view that the binder uses.
            GridViewHandler = new GridViewHandler(_gridView);
        }

        /// <summary>
        /// A ViewModel of any other type fails this cast.
        /// </summary>
        public UpgradeTasksTableViewModel UpgradeTasksTableViewModel => (UpgradeTasksTableViewModel)ViewModel;
        /// <summary>
        /// Defaults to the enum's default value until a caller sets it. Only BindViewModel reads
        /// it, so changing it after binding leaves the captions and command parameters unchanged.
        /// </summary>
        public UpgradeType UpgradeType { get; set; }

        /// <summary>
        /// Forwards the key to the grid control, which does the actual handling.
        /// </summary>
        public void PerformOnKeyDown(KeyEventArgs e)
        {
            _grid.PerformKeyDown(e);
            // The key is marked handled after forwarding, so it is not processed again further up.
            e.Handled = true;
        }

        /// <summary>
        /// Returns the grid's own answer, so this view claims only the keys the grid accepts.
        /// </summary>
        public bool CanPerformOnKeyDown(KeyEventArgs e)
        {
            return _grid.CanPerformKeyDown(e);
        }

        protected override void BindViewModel()
        {
            // Only these two values set captions; any other UpgradeType keeps the captions from
            // the resources.
            switch (UpgradeType)
            {
                // For Upgrade the buttons use the upgrade captions, and for HotFix the hotfix
                // ones.
                case UpgradeType.Upgrade:
                    _download.Text = Resources.UpgradeTasksTableView_Upload_upgrade;
                    _install.Text = Resources.UpgradeTasksTableView_Upload_and_install_upgrade;
                    break;
                case UpgradeType.HotFix:
                    _download.Text = Resources.UpgradeTasksTableView_Upload_hotfix;
                    _install.Text = Resources.UpgradeTasksTableView_Upload_and_install_hotfix;
                    break;
            }

            var model = UpgradeTasksTableViewModel;
            // The view model decides row visibility per data source row index; UnbindViewModel
            // resets it.
            GridViewBinder.SetRowVisibilityByDataSourceRowIndex(model.GetIsItemVisible);
            // The handler gets the whole view model, while the grid control gets only ItemsSource
            // as its data.
            GridViewHandler.DataSource = UpgradeTasksTableViewModel;
            // When the model raises Searching, the handler fills the event arguments from the grid
            // view.
            model.Searching += UpgradeTasksTableViewModel_Searching;
            _grid.DataSource = model.ItemsSource;

            // All four command bindings below use the same option.
            const BindingOptions mode = BindingOptions.Enabled;
            // UpgradeType is passed as the command parameter, so one command serves both upgrades
            // and hotfixes.
            ControlBindings.AddCommandBinding(_download, model.DownloadCommand, mode, UpgradeType);
            ControlBindings.AddCommandBinding(_install, model.InstallCommand, mode, UpgradeType);
            // Cancel and reset are bound without a parameter, unlike download and install.
            ControlBindings.AddCommandBinding(_cancel, model.CancelCommand, mode);
            ControlBindings.AddCommandBinding(_resetConfiguration, model.ResetConfigurationCommand, mode);

            // Subscribe first, then fit once now, so items already loaded are fitted and later
            // changes can retry.
            model.Items.ListChanged += Items_ListChanged;
            BestFit();
        }

        protected override void UnbindViewModel()
        {
            // Both unsubscriptions read ViewModel, so it must still be set when this runs.
            UpgradeTasksTableViewModel.Items.ListChanged -= Items_ListChanged;
            // Undoes the visibility rule from BindViewModel, so the grid no longer calls into the
            // old model.
            GridViewBinder.ResetVisibility();
            GridViewHandler.DataSource = null;
            _grid.DataSource = null;
            UpgradeTasksTableViewModel.Searching -= UpgradeTasksTableViewModel_Searching;
            // Removes all command bindings added in BindViewModel.
            ControlBindings.Clear();
        }

        private void BestFit()
        {
            // Once a fit has happened, every later call returns here and does nothing.
            if (_fitApplied)
                return;

            var model = UpgradeTasksTableViewModel;
            // Sizes all columns to their current content.
            _gridView.BestFitColumns();
            // An empty list does not count as fitted. Columns are refitted on every list change
            // until the first item arrives, and never again after that.
            _fitApplied = model.Items.Count > 0;
        }

        private void Items_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Runs on every list change. After the first non-empty fit, BestFit returns at once.
            BestFit();
        }

        private void UpgradeTasksTableViewModel_Searching(object sender, SearchableEventArgs e)
        {
            // The grid view supplies its search state to the arguments that the view model reads.
            _gridView.FillSearchableEventArgs(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose and only if it was
            // created. base.Dispose runs in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. BeginInit/EndInit and SuspendLayout/ResumeLayout
        /// surround the property setting, so layout is computed once at the end and not after each
        /// change. Most sizes and positions come from the resource file through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeTasksTableView));
            this._grid = new Garvanex.Controls.Grids.CustomGrid.GarvanexGridControl();
            this._gridView = new Garvanex.Controls.Grids.CustomGrid.GarvanexGridView();
            this._topTable = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._rightActionLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._delete = new Garvanex.Controls.Controls.GarvanexIconButton();
            this._leftActionLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._download = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._install = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._cancel = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._resetConfiguration = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._line1 = new Garvanex.Controls.UserControls.GarvanexLine();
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
            this._rightActionLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.Transparent;
            this._rightActionLayout.Name = "_rightActionLayout";
            // 
            // _delete
            // 
            this._delete.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_delete.Appearance.Image")));
            this._delete.Appearance.Options.UseDisabledImage = true;
            this._delete.Appearance.Options.UseHoverImage = true;
            this._delete.Appearance.Options.UseImage = true;
            this._delete.Appearance.Options.UsePressedImage = true;
            this._delete.GarvanexControlProperties.ControlStyle = ControlStyleKind.Button;
            this._delete.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.IconButton;
            this._delete.DialogResult = System.Windows.Forms.DialogResult.None;
            this._delete.Image = Images.icon_16_delete;
            this._delete.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            resources.ApplyResources(this._delete, "_delete");
            this._delete.Name = "_delete";
            // 
            // _leftActionLayout
            // 
            resources.ApplyResources(this._leftActionLayout, "_leftActionLayout");
            this._leftActionLayout.Controls.Add(this._download);
            this._leftActionLayout.Controls.Add(this._install);
            this._leftActionLayout.Controls.Add(this._cancel);
            this._leftActionLayout.Controls.Add(this._resetConfiguration);
            this._leftActionLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.Transparent;
            this._leftActionLayout.Name = "_leftActionLayout";
            // 
            // _download
            // 
            resources.ApplyResources(this._download, "_download");
            this._download.GarvanexControlProperties.ControlStyle = ControlStyleKind.Button;
            this._download.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ActionButton;
            this._download.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this._download.Name = "_download";
            this._download.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _install
            // 
            resources.ApplyResources(this._install, "_install");
            this._install.GarvanexControlProperties.ControlStyle = ControlStyleKind.Button;
            this._install.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ActionButton;
            this._install.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this._install.Name = "_install";
            this._install.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _cancel
            // 
            resources.ApplyResources(this._cancel, "_cancel");
            this._cancel.GarvanexControlProperties.ControlStyle = ControlStyleKind.Button;
            this._cancel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ActionButton;
            this._cancel.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this._cancel.Name = "_cancel";
            this._cancel.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _resetConfiguration
            // 
            resources.ApplyResources(this._resetConfiguration, "_resetConfiguration");
            this._resetConfiguration.GarvanexControlProperties.ControlStyle = ControlStyleKind.Button;
            this._resetConfiguration.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ActionButton;
            this._resetConfiguration.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this._resetConfiguration.Name = "_resetConfiguration";
            this._resetConfiguration.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _line1
            // 
            resources.ApplyResources(this._line1, "_line1");
            this._line1.LineWidth = 1;
            this._line1.Name = "_line1";
            this._line1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // UpgradeTasksTableView
            // 
            this.Controls.Add(this._grid);
            this.Controls.Add(this._line1);
            this.Controls.Add(this._topTable);
            this.Name = "UpgradeTasksTableView";
            resources.ApplyResources(this, "$this");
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
    }
}
