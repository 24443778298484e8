/*
 * Shows the severity rows in a single-select, read-only grid under a header panel that holds a
 * reset button. The constructor builds the columns and grid behaviour once. Binding then points
 * the grid and its handler at the table model's Items and ties the button to the parent page's
 * ResetCommand. Unbinding detaches the grid and its handler and clears the control bindings, so
 * the view can be bound again to another model.
 */
using System;
using System.ComponentModel;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using DevExpress.XtraGrid.Columns;
using Garvanex.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using Garvanex.Controls.UserControls;
using DevExpress.Utils;
using CentralServer;
namespace Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy
{
	public class SeverityTableView : Garvanex.Controls.Controls.GarvanexXtraView
	{
		/// <summary>
		/// The binder defines the columns and row visibility, while the handler receives the table
		/// model itself as its data source on each bind.
		/// </summary>
		protected readonly Garvanex.Controls.Grids.Helpers.GridViewBinder GridViewBinder;

		protected readonly Garvanex.Controls.Grids.Helpers.GridViewHandler GridViewHandler;

		private GridColumn _iconColumn;

		private System.ComponentModel.IContainer components;

		protected GarvanexGridControl _grid;

		protected GarvanexGridView _gridView;

		private Garvanex.Controls.UserControls.GarvanexTableHeaderControl _header;

		/// <summary>
		/// The button sits inside the header's control panel rather than on the view, and takes its
		/// command from the page model.
		/// </summary>
		private GarvanexSimpleButton _resetDefaultColors;

		public SeverityTableView()
		{
			this.InitializeComponent();
			this._gridView.DefaultUi();
			// Every row passes the visibility check, because SeverityTableItem.IsVisible always
			// returns true.
			this.GridViewBinder = new Garvanex.Controls.Grids.Helpers.GridViewBinder(this._gridView);
			// The columns are a filler, a fixed 32-pixel HTML swatch drawn from ImageStore16 and
			// left out of search, and the severity shown by its enum display name.
			this.GridViewBinder.SetRowVisibility((object x) => { return ((SeverityTableItem)x).IsVisible; }).AddColumn((Garvanex.Controls.Grids.Helpers.GridViewBinder c) => { return c.NewFillerColumn(0, "_dummy"); }).AddColumn((Garvanex.Controls.Grids.Helpers.GridViewBinder c) => { return c.NewColumn<SeverityTableItem, string>(Garvanex.Controls.Grids.Helpers.GridColumnType.HtmlString, caption: null, width: 32, (x => x.HtmlIcon)).AllowHtmlDraw(Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection).SetFixedWidth().Search(false).GetGridColumn(out this._iconColumn); }).AddColumn((Garvanex.Controls.Grids.Helpers.GridViewBinder c) => { return c.NewColumn<SeverityTableItem, CentralServer.Severity>(Garvanex.Shell.Properties.Resources.SeverityColumn_Caption, 200, (x => x.Severity)).FormatWith(Globals.Formatters.EnumDisplayNameFormatter); });
			// Cells cannot be edited in place, so colour changes go through the editor instead.
			this._gridView.SingleSelect().Readonly().CapitalizeColumnCaptions();
			// Sorting is cleared and disabled so that rows appear in Items order. Inserting after
			// the current row and the order-sensitive change check both depend on that order.
			this._gridView.ClearSorting();
			this._gridView.OptionsCustomization.AllowSort = false;
			this.GridViewHandler = new Garvanex.Controls.Grids.Helpers.GridViewHandler(this._gridView);
			this._iconColumn = this.GridViewBinder.GetColumn<SeverityTableItem, string>((x => x.HtmlIcon));
			// The handlers are attached once here and run on every bind and unbind, so each bind
			// replaces the sources set by the previous one.
			base.ViewModelBinding += new System.EventHandler(this.IndicatorStatesTableView_ViewModelBinding);
			base.ViewModelUnbinding += new System.EventHandler(this.IndicatorStatesTableView_ViewModelUnbinding);
		}

		private void IndicatorStatesTableView_ViewModelBinding(object sender, System.EventArgs e)
		{
			// Any other model type fails this cast with an exception.
			SeverityTableViewModel viewModel = (SeverityTableViewModel)base.ViewModel;
			this.GridViewHandler.DataSource = viewModel;
			// The grid shows Items directly, so the page model's Insert and ResetBindings calls on
			// that list reach the grid without further wiring.
			this._grid.DataSource = viewModel.Items;
			// The reset button binds to the parent page's ResetCommand, not to this table model,
			// and its enabled state follows the command.
			base.ControlBindings.AddCommandBinding<Garvanex.Controls.Controls.GarvanexSimpleButton, SeverityPageViewModel, Garvanex.Infrastructure.Bindings.Commands.ICommand>(control: this._resetDefaultColors, viewModel: viewModel.SeverityPageViewModel, memberExpression: x => x.ResetCommand, controlBindingOptions: Garvanex.Infrastructure.Bindings.Commands.BindingOptions.EnableDisable, viewModelBindingOptions: Garvanex.Infrastructure.Bindings.Commands.BindingOptions.OnExecuteDemand);
		}

		private void IndicatorStatesTableView_ViewModelUnbinding(object sender, System.EventArgs e)
		{
			this.GridViewHandler.DataSource = null;
			// Clearing both sources releases the old Items list.
			this._grid.DataSource = null;
			// The reset button's command binding is dropped here; without this, each later bind
			// would add another binding next to the old one.
			base.ControlBindings.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The header panel, grid and view stay suspended or in BeginInit until all their settings
		/// are applied, and are then resumed in reverse order.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy.SeverityTableView));
			this._header = new Garvanex.Controls.UserControls.GarvanexTableHeaderControl();
			this._resetDefaultColors = new Garvanex.Controls.Controls.GarvanexSimpleButton();
			this._grid = new Garvanex.Controls.Grids.CustomGrid.GarvanexGridControl();
			this._gridView = new Garvanex.Controls.Grids.CustomGrid.GarvanexGridView();
			this._header.ControlPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this._header, "_header");
			resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
			this._header.ControlPanel.Controls.Add(this._resetDefaultColors);
			this._header.ControlPanel.Name = "Panel";
			this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.PanelOnly;
			this._header.HeaderOptions.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.PanelOnly;
			this._header.HeaderOptions.IsFormHeader = false;
			this._header.HeaderOptions.Text = "Bookmark severities";
			this._header.IsButtonPanelVisible = true;
			this._header.IsFormHeader = false;
			this._header.Name = "_header";
			resources.ApplyResources(this._resetDefaultColors, "_resetDefaultColors");
			this._resetDefaultColors.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Tertiary;
			this._resetDefaultColors.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Page;
			this._resetDefaultColors.Name = "_resetDefaultColors";
			this._resetDefaultColors.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
			this._grid.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this._grid, "_grid");
			this._grid.MainView = this._gridView;
			this._grid.Name = "_grid";
			this._grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gridView});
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
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this._grid);
			base.Controls.Add(this._header);
			base.Name = "SeverityTableView";
			this._header.ControlPanel.ResumeLayout(false);
			this._header.ControlPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
