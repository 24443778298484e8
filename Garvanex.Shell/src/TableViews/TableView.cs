using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.ViewServices;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    ///     The view of a main-window table: an optional banner, the table's actions and quick filters, and a grid of
    ///     its rows. The rows shown follow the view model's search and filters; the grid's selection, current row and
    ///     double click go back to the view model. Subclasses add their columns through <see cref="GridViewBinder" />.
    /// </summary>
    public class TableView<TItem, TViewModel> : GarvanexXtraView, IProvideDefaultViewModel, ITableView
        where TItem : class, ITableItem
        where TViewModel : BaseTableViewModel<TItem>, new()
    {
        protected readonly GarvanexGridControl _grid;
        protected readonly GarvanexGridView _gridView;
        private readonly FlowLayoutPanel _actionsPanel;
        private readonly FlowLayoutPanel _filtersPanel;
        private readonly List<(UserAction Action, Button Button)> _actionButtons = new List<(UserAction, Button)>();
        private readonly List<(TableFilter<TItem> Filter, CheckBox CheckBox)> _filterBoxes = new List<(TableFilter<TItem>, CheckBox)>();
        private Control _banner;
        private TableLayout _layout;
        private bool _pushingSelection;

        public TableView()
        {
            _grid = new GarvanexGridControl { Dock = DockStyle.Fill, Name = "_grid" };
            _gridView = new GarvanexGridView { Name = "_gridView" };
            _grid.MainView = _gridView;
            _gridView.DefaultUi().MultiSelect().Readonly();
            _actionsPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = true, Name = "_actionsPanel" };
            _filtersPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = true, Name = "_filtersPanel" };
            Controls.Add(_grid);
            Controls.Add(_filtersPanel);
            Controls.Add(_actionsPanel);
            GridViewBinder.SetDefaultRowVisibility();

            ViewModelType = typeof(TViewModel);
            ViewModelBinding += TableView_ViewModelBinding;
            ViewModelUnbinding += TableView_ViewModelUnbinding;
            _gridView.SelectionChanged += GridView_SelectionChanged;
            _gridView.FocusedRowChanged += GridView_FocusedRowChanged;
            _gridView.RowDoubleClicked += GridView_RowDoubleClicked;
        }

        /// <summary>
        ///     Builds the grid's columns.
        /// </summary>
        public GridViewBinder GridViewBinder => _gridView.GridViewBinder;

        /// <summary>
        ///     Creates the banner shown above the table (what the table lists and what limits it); null shows none.
        /// </summary>
        public Func<Control> BannerDelegate { get; set; }

        public TViewModel TableViewModel => (TViewModel)ViewModel;

        /// <summary>
        ///     A new view model of this table, registered with the main window's services for the given table.
        /// </summary>
        public object CreateViewModel(ViewType viewType, IServiceProvider appServiceProvider)
        {
            var viewModel = new TViewModel();
            viewModel.ConfigureServices(viewType, appServiceProvider);
            return viewModel;
        }

        /// <summary>
        ///     Applies the saved layout of the table (hidden columns) and names the view after the table.
        /// </summary>
        public void InitializeSettings(string id, string name, TableSettings settings)
        {
            Name = id;
            Text = name;
            _layout = settings?.GetLayout(id);
            if (_layout == null)
            {
                return;
            }

            foreach (var column in _gridView.Columns.Cast<GridColumn>())
            {
                if (_layout.HiddenColumns.Contains(column.FieldName))
                {
                    column.Visible = false;
                }
            }
        }

        /// <summary>
        ///     The column the grid's quick search (typing on a row) looks in; the first shown column by default.
        /// </summary>
        protected virtual GridColumn GetQuickSearchColumn() => _gridView.Columns.Cast<GridColumn>().FirstOrDefault(x => x.Visible && !x.IsUnbound);

        private void TableView_ViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = TableViewModel;
            _gridView.QuickSearchGridColumn = GetQuickSearchColumn();
            _grid.DataSource = viewModel.ItemsSource;

            if (BannerDelegate != null)
            {
                _banner = BannerDelegate();
                _banner.Dock = DockStyle.Top;
                Controls.Add(_banner);
            }

            foreach (var action in viewModel.Actions.OrderBy(x => x.ActionType).ThenBy(x => x.SortOrder))
            {
                var button = new Button { AutoSize = true, Text = action.Text, Tag = action };
                button.Click += (s, args) =>
                {
                    if (action.CanExecute(null))
                    {
                        action.Execute(null);
                    }
                };
                _actionButtons.Add((action, button));
                _actionsPanel.Controls.Add(button);
            }

            foreach (var filter in viewModel.Filters)
            {
                var checkBox = new CheckBox { AutoSize = true, Appearance = System.Windows.Forms.Appearance.Button, Text = filter.Text };
                checkBox.CheckedChanged += (s, args) => filter.IsActive = checkBox.Checked;
                // The counts in the filters' texts are computed after a refresh has ended.
                filter.PropertyChanged += Filter_PropertyChanged;
                _filterBoxes.Add((filter, checkBox));
                _filtersPanel.Controls.Add(checkBox);
            }

            viewModel.Searching += ViewModel_Searching;
            viewModel.ExportToCsv += ViewModel_ExportToCsv;
            viewModel.EndUpdate += ViewModel_EndUpdate;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            UpdateCommands();
        }

        private void TableView_ViewModelUnbinding(object sender, EventArgs e)
        {
            var viewModel = TableViewModel;
            viewModel.Searching -= ViewModel_Searching;
            viewModel.ExportToCsv -= ViewModel_ExportToCsv;
            viewModel.EndUpdate -= ViewModel_EndUpdate;
            viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            _grid.DataSource = null;
            foreach (var (_, button) in _actionButtons)
            {
                button.Dispose();
            }

            foreach (var (filter, checkBox) in _filterBoxes)
            {
                filter.PropertyChanged -= Filter_PropertyChanged;
                checkBox.Dispose();
            }

            _actionButtons.Clear();
            _filterBoxes.Clear();
            _banner?.Dispose();
            _banner = null;
        }

        private void ViewModel_ExportToCsv(object sender, ExportToCsvEventArgs e)
        {
            GridCsvExport.Write(_gridView, e.Path);
        }

        /// <summary>
        ///     Lets the view model search the texts the grid shows for each row.
        /// </summary>
        private void ViewModel_Searching(object sender, SearchableEventArgs e)
        {
            var columns = _gridView.Columns.Cast<GridColumn>().Where(x => x.Visible && !x.IsUnbound && !string.IsNullOrEmpty(x.FieldName)).ToArray();
            var items = TableViewModel.Items;
            e.RowReader = new SearchableRowReader(
                columns.Select(x => x.FieldName).ToArray(),
                (row, column) => Convert.ToString(TypeDescriptor.GetProperties(items[row]).Find(columns[column].FieldName, false)?.GetValue(items[row])));
        }

        /// <summary>
        ///     After the rows or their visibility changed: redraws the grid and the actions and filters.
        /// </summary>
        private void ViewModel_EndUpdate(object sender, EventArgs e)
        {
            _gridView.RefreshData();
            UpdateCommands();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) => UpdateCommands();

        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e) => UpdateCommands();

        private void UpdateCommands()
        {
            // A table its view model switches off (a licence feature it needs is missing) offers neither rows nor actions.
            Enabled = TableViewModel.IsEnabled;
            foreach (var (action, button) in _actionButtons)
            {
                button.Text = action.Text;
                button.Visible = action.IsAllowed;
                button.Enabled = action.CanExecute(null);
            }

            foreach (var (filter, checkBox) in _filterBoxes)
            {
                checkBox.Text = filter.Text;
                checkBox.Visible = filter.IsVisible;
                checkBox.Enabled = filter.IsEnabled;
                checkBox.Checked = filter.IsActive;
            }
        }

        private void GridView_SelectionChanged(object sender, EventArgs e)
        {
            if (!IsBound || _pushingSelection)
            {
                return;
            }

            _pushingSelection = true;
            try
            {
                TableViewModel.SetSelectedItems(_gridView.GetSelectedRows().Select(x => _gridView.GetRow(x)).OfType<TItem>().ToList());
            }
            finally
            {
                _pushingSelection = false;
            }
        }

        private void GridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (IsBound)
            {
                TableViewModel.Current = _gridView.GetRow(e.FocusedRowHandle) as TItem;
            }
        }

        /// <summary>
        ///     A double click runs the table's default command on the row.
        /// </summary>
        private void GridView_RowDoubleClicked(object sender, Garvanex.Controls.Grids.RowDoubleClickedEventArgs e)
        {
            var command = IsBound ? TableViewModel.ItemDefaultCommand : null;
            if (command != null && e.Row != null && command.CanExecute(e.Row))
            {
                command.Execute(e.Row);
            }
        }
    }
}
