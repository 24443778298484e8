/*
 * Shows organization rows in a grid with a create button and an icon delete button. The
 * constructor builds the controls, sets up the columns through GridViewBinder, then creates a
 * GridViewHandler on the same grid view. BindViewModel connects the grid, the handler, the search
 * hook and the delete command to the view model held by the base view, and UnbindViewModel
 * disconnects them. The create button is exposed through CreateButton so code outside the view can
 * attach its own handler, since this view binds nothing to it.
 */
using System;
using System.Linq.Expressions;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.Shapes;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    /// <summary>
    /// Read-only table of organizations with create and delete buttons; editing happens in the
    /// separate editor form.
    /// </summary>
    public class OrganizationTableView : GarvanexXtraView
    {
        private System.ComponentModel.IContainer components;
        protected GarvanexGridControl _grid;
        protected GarvanexGridView _gridView;
        protected GarvanexTableLayoutPanel _topTable;
        protected GarvanexFlowLayoutPanel _rightActionLayout;
        protected GarvanexIconButton _delete;
        protected GarvanexFlowLayoutPanel _leftActionLayout;
        protected GarvanexSimpleButton _create;
        protected GarvanexLabel _caption;
        /// <summary>
        /// Assigned once in the constructor and kept for the view's lifetime, across repeated bind
        /// and unbind calls.
        /// </summary>
        protected readonly GridViewHandler GridViewHandler;
        protected readonly GridViewBinder GridViewBinder;
        protected GarvanexLine _line1;

        public OrganizationTableView()
        {
            InitializeComponent();
            _gridView.DefaultUi();

            // Must come after InitializeComponent, because _gridView is null until then.
            GridViewBinder = new GridViewBinder(_gridView);

            // Columns in order: filler, a fixed 30-pixel icon column excluded from search and
            // sorting, and the title column 200 wide.
            GridViewBinder
                .AddColumn(c => c.NewFillerColumn())
                .AddColumn(c => c.NewColumn<OrganizationTableItem, ImageType>(GridColumnType.ImageType, null, 30, x => x.ImageType)
                    .FormatWith(Globals.Formatters.ImageTypeToHtmlStringFormatter)
                    .AllowHtmlDraw(UiGlobals.ImageStore16.ImageCollection)
                    .SetFixedWidth()
                    .Search(false)
                    .Sort(false))
                .AddColumn(c => c.NewColumn(Resources.OrganizationTableView_TitleColumn_Caption, 200, (OrganizationTableItem x) => x.Title));

            // Rows can be multi-selected but not edited in place.
            _gridView
                .
                MultiSelect()
                .RestrictSelection()
                .Readonly()
                .CapitalizeColumnCaptions();
            // Created last, once the columns and selection rules are already set on _gridView.
            GridViewHandler = new GridViewHandler(_gridView);
        }

        public OrganizationTableViewModel OrganizationTableViewModel
        {
            get
            {
                // The cast throws if the base ViewModel holds another type, and gives null if
                // ViewModel is null.
                return (OrganizationTableViewModel) ViewModel;
            }
        }

        public SimpleButton CreateButton
        {
            get { return _create; }
        }

        /// <summary>
        /// Hands the grid's own search delegates to the view model, so searching matches the
        /// searchable grid columns and skips the icon column.
        /// </summary>
        private void OrganizationTableViewModel_Searching(object sender, SearchingEventArgs e)
        {
            e.SearchDelegates = _gridView.GetSearchDelegates();
        }

        protected override void BindViewModel()
        {
            // Each BindViewModel call needs a matching UnbindViewModel, or the handler is
            // subscribed more than once.
            OrganizationTableViewModel.Searching += OrganizationTableViewModel_Searching;
            // The grid shows the view model's ItemsSource list itself rather than a copy.
            _grid.DataSource = OrganizationTableViewModel.ItemsSource;
            GridViewHandler.DataSource = OrganizationTableViewModel;
            // Clicking delete runs DeleteCommand; ControlBindings.Clear in UnbindViewModel removes
            // this binding.
            ControlBindings.AddCommandBinding(_delete, OrganizationTableViewModel.DeleteCommand);
        }

        protected override void UnbindViewModel()
        {
            // The grid and handler are detached from the data source before the Searching handler
            // and bindings are removed, so later list changes no longer reach this view.
            GridViewBinder.ResetVisibility();
            GridViewHandler.DataSource = null;
            _grid.DataSource = null;
            OrganizationTableViewModel.Searching -= OrganizationTableViewModel_Searching;
            ControlBindings.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless designer components were created; it is released only
            // on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while controls are created, and ApplyResources loads each control's
        /// size, position and text from the resource file before layout resumes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrganizationTableView));
            _grid = new GarvanexGridControl();
            _gridView = new GarvanexGridView();
            _topTable = new GarvanexTableLayoutPanel();
            _rightActionLayout = new GarvanexFlowLayoutPanel();
            _delete = new GarvanexIconButton();
            _leftActionLayout = new GarvanexFlowLayoutPanel();
            _create = new GarvanexSimpleButton();
            _caption = new GarvanexLabel();
            _line1 = new Garvanex.Controls.UserControls.GarvanexLine();
            ((System.ComponentModel.ISupportInitialize)(_grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_gridView)).BeginInit();
            _topTable.SuspendLayout();
            _rightActionLayout.SuspendLayout();
            _leftActionLayout.SuspendLayout();
            SuspendLayout();
            // 
            // _grid
            // 
            _grid.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(_grid, "_grid");
            _grid.MainView = _gridView;
            _grid.Name = "_grid";
            _grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            _gridView});
            // 
            // _gridView
            // 
            _gridView.AllowGroupSelectionWhenNoChildrenSelected = false;
            _gridView.GridControl = _grid;
            _gridView.HotTrackBackColor = System.Drawing.Color.Empty;
            _gridView.IsGroupHotTrackEnabled = true;
            _gridView.IsHotTrackEnabled = true;
            _gridView.MinRowHeight = 0;
            _gridView.Name = "_gridView";
            // 
            // _topTable
            // 
            resources.ApplyResources(_topTable, "_topTable");
            _topTable.Controls.Add(_rightActionLayout, 2, 0);
            _topTable.Controls.Add(_leftActionLayout, 0, 0);
            _topTable.Name = "_topTable";
            // 
            // _rightActionLayout
            // 
            resources.ApplyResources(_rightActionLayout, "_rightActionLayout");
            _rightActionLayout.Controls.Add(_delete);
            _rightActionLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.Panel;
            _rightActionLayout.Name = "_rightActionLayout";
            // 
            // _delete
            // 
            _delete.Image = Images.icon_16_delete;
            _delete.GarvanexControlProperties.ControlStyle = ControlStyleKind.SimpleButton;
            _delete.GarvanexControlProperties.UiStyleConrtollerStyle = Style.Normal;
            _delete.DialogResult = System.Windows.Forms.DialogResult.None;
            _delete.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            _delete.Inflate = 0;
            _delete.IsRounded = false;
            resources.ApplyResources(_delete, "_delete");
            _delete.Name = "_delete";
            // 
            // _leftActionLayout
            // 
            resources.ApplyResources(_leftActionLayout, "_leftActionLayout");
            _leftActionLayout.Controls.Add(_create);
            _leftActionLayout.Controls.Add(_caption);
            _leftActionLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.Panel;
            _leftActionLayout.Name = "_leftActionLayout";
            // 
            // _create
            // 
            resources.ApplyResources(_create, "_create");
            _create.GarvanexControlProperties.ControlStyle = ControlStyleKind.SimpleButton;
            _create.GarvanexControlProperties.UiStyleConrtollerStyle = Style.Caption;
            _create.Image = Images.icon_16_add;
            _create.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            _create.Name = "_create";
            // 
            // _caption
            // 
            _caption.GarvanexControlProperties.ControlStyle = ControlStyleKind.Label;
            _caption.GarvanexControlProperties.UiStyleConrtollerStyle = Style.General;
            resources.ApplyResources(_caption, "_caption");
            _caption.Name = "_caption";
            // 
            // _line1
            // 
            resources.ApplyResources(_line1, "_line1");
            _line1.LineWidth = 1;
            _line1.Name = "_line1";
            _line1.Orientation = Orientation.Horizontal;
            // 
            // OrganizationTableView
            // 
            Controls.Add(_grid);
            Controls.Add(_line1);
            Controls.Add(_topTable);
            Name = "OrganizationTableView";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(_grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_gridView)).EndInit();
            _topTable.ResumeLayout(false);
            _topTable.PerformLayout();
            _rightActionLayout.ResumeLayout(false);
            _rightActionLayout.PerformLayout();
            _leftActionLayout.ResumeLayout(false);
            _leftActionLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
