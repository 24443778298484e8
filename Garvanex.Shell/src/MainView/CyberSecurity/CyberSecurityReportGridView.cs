/*
 * On binding, the read-only, multi-select grid is pointed at the view model's ItemsSource, one
 * button is added per view model action, and the view subscribes to Searching, ExportToCsv and
 * EndUpdate. Unbinding unsubscribes those events, clears the grid's source and disposes the
 * buttons. After binding and after each EndUpdate, each button's enabled and visible state is
 * recomputed from its action's CanExecute, and EndUpdate also refreshes the grid. Key presses
 * reach the grid through IInputEventPerformer.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.MainView.CyberSecurity
{
    /// <summary>
    /// The rows of the report (source, category, problem) with the report's actions above them; CSV
    /// export writes the shown columns of the shown rows.
    /// </summary>
    public class CyberSecurityReportGridView : GarvanexXtraView, IInputEventPerformer
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        private readonly FlowLayoutPanel _actions;

        public CyberSecurityReportGridView()
        {
            _grid = new GarvanexGridControl { Dock = DockStyle.Fill, Name = "_grid" };
            _gridView = new GarvanexGridView { Name = "_gridView" };
            _grid.MainView = _gridView;
            _gridView.DefaultUi().MultiSelect().Readonly();
            _actions = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Name = "_actions" };
            Controls.Add(_grid);
            // The action bar is added after the grid, so it docks to the top first and the grid
            // fills the space left below it.
            Controls.Add(_actions);
            _gridView.GridViewBinder
                .SetDefaultRowVisibility()
                .AddColumn(c => c.NewColumn("Source", 250, (CyberSecurityReportGridItem x) => x.SourceHtml).AllowHtmlDraw(UiGlobals.ImageStore16.ImageCollection))
                .AddColumn(c => c.NewColumn("Category", 150, (CyberSecurityReportGridItem x) => x.Category))
                .AddColumn(c => c.NewColumn("Problem", 400, (CyberSecurityReportGridItem x) => x.Problem));
            ViewModelType = typeof(CyberSecurityReportDetailViewModel);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        /// <summary>
        /// Hide the buttons of actions that cannot run now; false shows them disabled.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoHideActions { get; set; } = true;

        /// <summary>
        /// The cast throws InvalidCastException if any other view model type is bound.
        /// </summary>
        private CyberSecurityReportDetailViewModel TableViewModel => (CyberSecurityReportDetailViewModel)ViewModel;

        public bool CanPerformOnKeyDown(KeyEventArgs e) => _grid.CanPerformKeyDown(e);

        public void PerformOnKeyDown(KeyEventArgs e)
        {
            _grid.PerformKeyDown(e);
            // The key is marked handled so it is not processed again after the grid has taken it.
            e.Handled = true;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = TableViewModel;
            _grid.DataSource = viewModel.ItemsSource;
            foreach (var action in viewModel.Actions)
            {
                var button = new Button { AutoSize = true, Text = action.Text, Tag = action };
                // Each action runs with a null parameter, and the lambda keeps the action from its
                // own loop iteration.
                button.Click += (s, args) => action.Execute(null);
                _actions.Controls.Add(button);
            }

            viewModel.Searching += ViewModel_Searching;
            viewModel.ExportToCsv += ViewModel_ExportToCsv;
            viewModel.EndUpdate += ViewModel_EndUpdate;
            UpdateActions();
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            TableViewModel.Searching -= ViewModel_Searching;
            TableViewModel.ExportToCsv -= ViewModel_ExportToCsv;
            TableViewModel.EndUpdate -= ViewModel_EndUpdate;
            _grid.DataSource = null;
            // The buttons are copied to a list first, because disposing a control removes it from
            // _actions.Controls during the loop.
            foreach (Control button in _actions.Controls.Cast<Control>().ToList())
                button.Dispose();
        }

        /// <summary>
        /// The view model's search request is answered by the grid view, which fills in the
        /// arguments.
        /// </summary>
        private void ViewModel_Searching(object sender, SearchableEventArgs e) => _gridView.FillSearchableEventArgs(e);

        private void ViewModel_EndUpdate(object sender, EventArgs e)
        {
            _gridView.RefreshData();
            UpdateActions();
        }

        private void UpdateActions()
        {
            // Every control in _actions is a button created during binding with a UserAction in
            // its Tag, and the casts rely on that.
            foreach (Button button in _actions.Controls)
            {
                var enabled = ((UserAction)button.Tag).CanExecute(null);
                button.Enabled = enabled;
                // For an action that cannot run, the button is hidden when AutoHideActions is true
                // and shown disabled when it is false.
                button.Visible = enabled || !AutoHideActions;
            }
        }

        private void ViewModel_ExportToCsv(object sender, ExportToCsvEventArgs e)
        {
            GridCsvExport.Write(_gridView, e.Path);
        }
    }
}
