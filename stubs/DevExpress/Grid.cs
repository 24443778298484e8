// Stand-in for the commercial DevExpress WinForms suite (DevExpress.XtraGrid): a grid control showing its
// view on a DataGridView in virtual mode. The view reads the rows of the data source, filters, sorts and groups
// them, shows each column's display text, and writes edited cells back to the rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Imitates the grid on top of a DataGridView in virtual mode. A GridControl holds one main
    /// view, attaches it and hands it its data source. A ColumnView reads the rows and keeps those
    /// passing the find text and CustomRowFilter. It sorts them by the grouping columns first and
    /// then by the sort columns, and it builds group entries with negative handles, each placed
    /// ahead of the data rows it heads. The DataGridView asks for each cell through
    /// CellValueNeeded, which gives display text, check states or images. CellValuePushed parses an
    /// edit and writes it back to the row. Changes to columns and options refresh the view unless a
    /// Begin/End bracket or a grid sync is under way.
    /// </summary>
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
        protected override void InsertItem(int index, BaseView item) { if (!Contains(item)) base.InsertItem(index, item); }
    }

    public class GridControl : Control, System.ComponentModel.ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;

        internal readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            BackgroundColor = SystemColors.Window, BorderStyle = BorderStyle.None, EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
        };
        object _dataSource;
        BaseView _mainView;
        int _updateCount;

        public GridControl()
        {
            Controls.Add(Grid);
            Size = new Size(300, 200);
        }

        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public event EventHandler DataSourceChanged;

        public object DataSource
        {
            get => _dataSource;
            set { _dataSource = value; DataSourceChanged?.Invoke(this, EventArgs.Empty); MainView?.OnDataSourceChanged(); }
        }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                if (ReferenceEquals(_mainView, value)) return;
                _mainView?.Detach();
                _mainView = value;
                if (value != null)
                {
                    if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                    value.Attach(this);
                }
            }
        }


        public void RefreshDataSource() => MainView?.RefreshData();
        public void BeginUpdate() => _updateCount++;
        public void EndUpdate() { if (_updateCount > 0 && --_updateCount == 0) MainView?.RefreshData(); }
        // Designer code brackets the grid's setup with BeginInit/EndInit.
        public void BeginInit() => BeginUpdate();
        public void EndInit() => EndUpdate();
        internal bool IsUpdateLocked => _updateCount > 0;

        protected override void Dispose(bool disposing)
        {
            if (disposing) { MainView = null; }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowMove { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowAutoFilter { get; set; } = true;
    }

    public class GridColumn : Component
    {
        string _caption, _fieldName = "";
        bool _visible;
        int _visibleIndex = -1, _width = 75;

        public ColumnView View { get; internal set; }
        public string FieldName { get => _fieldName; set { _fieldName = value ?? ""; Changed(); } }
        public string Caption { get => _caption ?? _fieldName; set { _caption = value; Changed(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        ColumnSortMode _sortMode; ColumnSortOrder _sortOrder; int _sortIndex = -1, _groupIndex = -1; string _fieldNameSortGroup = "";
        public UnboundColumnType UnboundType { get; set; }
        public ColumnSortMode SortMode { get => _sortMode; set { _sortMode = value; Changed(); } }
        public ColumnSortOrder SortOrder { get => _sortOrder; set { _sortOrder = value; Changed(); } }
        public int SortIndex { get => _sortIndex; set { _sortIndex = value; Changed(); } }
        public int GroupIndex { get => _groupIndex; set { _groupIndex = value; Changed(); } }
        public string FieldNameSortGroup { get => _fieldNameSortGroup; set { _fieldNameSortGroup = value ?? ""; Changed(); } }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                _visibleIndex = value ? (View?.Columns.Count(c => c.Visible && c != this) ?? 0) : -1;
                Changed();
            }
        }

        public int VisibleIndex
        {
            get => _visibleIndex;
            set { _visibleIndex = value; _visible = value >= 0; Changed(); }
        }

        public int Width { get => _width; set { _width = value; Changed(); } }

        public bool IsUnbound => UnboundType != UnboundColumnType.Bound;
        public void BestFit() => View?.BestFitColumn(this);

        void Changed() => View?.OnColumnsChanged();
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly ColumnView _view;
        internal GridColumnCollection(ColumnView view) { _view = view; }
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
        public GridColumn AddVisible(string fieldName, string caption = null)
        {
            var c = new GridColumn { FieldName = fieldName, Caption = caption }; Add(c); c.Visible = true; return c;
        }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }

        protected override void InsertItem(int index, GridColumn item) { item.View = _view; base.InsertItem(index, item); _view.OnColumnsChanged(); }
        protected override void RemoveItem(int index) { this[index].View = null; base.RemoveItem(index); _view.OnColumnsChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.View = null; base.ClearItems(); _view.OnColumnsChanged(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, System.ComponentModel.ISupportInitialize
    {
        private int _initCount;

        // The designer brackets its settings with these; the rows are shown again once it is done.
        public void BeginInit() => _initCount++;

        public void EndInit()
        {
            if (--_initCount == 0 && Control != null)
                RefreshData();
        }

        public GridControl GridControl
        {
            get => Control;
            set { if (value != null) value.MainView = this; else if (Control != null) Control.MainView = null; }
        }
        internal GridControl Control { get; private set; }
        public string Name { get; set; }
        public event EventHandler DoubleClick;
        public event EventHandler Click;
        public event EventHandler DataSourceChanged;

        internal void Attach(GridControl control) { Control = control; OnAttached(); }
        internal void Detach() { OnDetaching(); Control = null; }
        protected abstract void OnAttached();
        protected abstract void OnDetaching();
        internal void OnDataSourceChanged() { DataSourceChanged?.Invoke(this, EventArgs.Empty); RefreshData(); }
        public abstract void RefreshData();
        protected void RaiseDoubleClick() => DoubleClick?.Invoke(this, EventArgs.Empty);
        protected void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRow, object row, bool isGetData, object value)
        { Column = column; ListSourceRowIndex = listSourceRow; Row = row; IsGetData = isGetData; Value = value; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public bool IsGetData { get; }
        public object Value { get; set; }
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        /// <summary>
        /// The list1 and list2 arguments are dropped, so handlers cannot read the two rows' list
        /// indices here, unlike DevExpress, whose class exposes them as ListSourceRowIndex1 and
        /// ListSourceRowIndex2.
        /// </summary>
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2, object row1, object row2, int list1, int list2, ColumnSortOrder order)
        { Column = column; Value1 = value1; Value2 = value2; RowObject1 = row1; RowObject2 = row2; SortOrder = order; }
        public GridColumn Column { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public object RowObject1 { get; }
        public object RowObject2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow, bool visible) { ListSourceRow = listSourceRow; Visible = visible; }
        public int ListSourceRow { get; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string text, int listSourceRow, bool isForGroupRow)
        { Column = column; Value = value; DisplayText = text; ListSourceRowIndex = listSourceRow; IsForGroupRow = isForGroupRow; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; }
        public bool IsForGroupRow { get; }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);


    public class ColumnView : BaseView, System.ComponentModel.ISupportInitialize
    {
        sealed class Entry
        {
            public int Handle, ListIndex = -1, Level, FirstData;
            public GridColumn GroupColumn;
            public object GroupValue;
            public bool IsGroup => ListIndex < 0;
        }

        IList _list = new object[0];
        IBindingList _bindingList;
        readonly List<int> _dataRows = new List<int>();
        readonly List<Entry> _entries = new List<Entry>();
        int _focusedHandle = GridControl.InvalidRowHandle, _sortLock, _syncing;
        string _findText = "";

        public ColumnView()
        {
            Columns = new GridColumnCollection(this);
            foreach (var o in new ViewOptions[] { OptionsView, OptionsSelection, OptionsBehavior, OptionsCustomization }) o.Changed = ApplyOptions;
        }

        public GridColumnCollection Columns { get; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public XtraEditors.Controls.BorderStyles BorderStyle { get; set; }

        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowFilterEventHandler CustomRowFilter;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event EventHandler SelectionChanged;
        public event RowStyleEventHandler RowStyle;
        public event EventHandler ColumnFilterChanged;

        DataGridView Grid => Control?.Grid;
        public object DataSource => Control?.DataSource;
        public int RowCount => _entries.Count;
        public int DataRowCount => _dataRows.Count;
        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < _dataRows.Count;
        public bool IsGroupRow(int rowHandle) => rowHandle < 0 && rowHandle != GridControl.InvalidRowHandle && EntryOf(rowHandle) != null;
        public bool IsValidRowHandle(int rowHandle) => IsDataRow(rowHandle) || IsGroupRow(rowHandle);
        IEnumerable<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

        Entry EntryOf(int handle) => _entries.FirstOrDefault(e => e.Handle == handle);

        // ---- rows -------------------------------------------------------------------------------------------

        public int GetDataSourceRowIndex(int rowHandle)
        {
            if (IsDataRow(rowHandle)) return _dataRows[rowHandle];
            var e = EntryOf(rowHandle);
            return e == null ? GridControl.InvalidRowHandle : e.IsGroup ? _dataRows[e.FirstData] : e.ListIndex;
        }

        public int GetRowHandle(int dataSourceIndex) { int i = _dataRows.IndexOf(dataSourceIndex); return i < 0 ? GridControl.InvalidRowHandle : i; }

        /// <summary>The row object of a handle; a group row gives its first data row.</summary>
        public object GetRow(int rowHandle)
        {
            int index = GetDataSourceRowIndex(rowHandle);
            return index >= 0 && index < _list.Count ? _list[index] : null;
        }

        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public object GetGroupRowValue(int rowHandle) => EntryOf(rowHandle)?.GroupValue;
        public object GetGroupRowValue(int rowHandle, GridColumn column) => EntryOf(rowHandle) is Entry e && e.IsGroup && e.GroupColumn == column ? e.GroupValue : null;

        public object GetRowCellValue(int rowHandle, GridColumn column) => IsDataRow(rowHandle) ? GetListValue(_dataRows[rowHandle], column) : GetGroupRowValue(rowHandle, column);

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            int index = GetDataSourceRowIndex(rowHandle);
            return index < 0 ? "" : GetDisplayText(index, column, GetRowCellValue(rowHandle, column), IsGroupRow(rowHandle));
        }

        /// <summary>Writes a cell: the row's property, or unbound data through CustomUnboundColumnData.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (!IsDataRow(rowHandle)) return;
            int index = _dataRows[rowHandle];
            var row = _list[index];
            if (column.IsUnbound) CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, index, row, false, value));
            else if (!DataHelper.SetValue(row, column.FieldName, value)) return;
            Grid?.InvalidateRow(_entries.FindIndex(e => e.Handle == rowHandle));
        }

        object GetListValue(int listIndex, GridColumn column, string field = null)
        {
            var row = _list[listIndex];
            if (column.IsUnbound && field == null)
            {
                var e = new CustomColumnDataEventArgs(column, listIndex, row, true, null);
                CustomUnboundColumnData?.Invoke(this, e);
                return e.Value;
            }
            return DataHelper.GetValue(row, field ?? column.FieldName);
        }

        string GetDisplayText(int listIndex, GridColumn column, object value, bool forGroup)
        {
            string text = column.ColumnEdit != null ? column.ColumnEdit.GetDisplayText(value) : value is Image ? "" : Convert.ToString(value);
            if (CustomColumnDisplayText == null) return text;
            var e = new CustomColumnDisplayTextEventArgs(column, value, text, listIndex, forGroup);
            CustomColumnDisplayText(this, e);
            return e.DisplayText;
        }

        // ---- data, filter, sort, group ----------------------------------------------------------------------

        public override void RefreshData()
        {
            if (Control != null && Control.IsUpdateLocked || _sortLock > 0) return;
            var focusedRow = GetFocusedRow();
            var list = DataHelper.GetList(DataSource);
            if (!ReferenceEquals(list, _list))
            {
                if (_bindingList != null) _bindingList.ListChanged -= ListChanged;
                _list = list;
                _bindingList = list as IBindingList;
                if (_bindingList != null) _bindingList.ListChanged += ListChanged;
                if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns) PopulateColumns();
            }
            Rebuild();
            int handle = focusedRow == null ? GridControl.InvalidRowHandle : GetRowHandle(IndexOf(focusedRow));
            if (handle == GridControl.InvalidRowHandle && _dataRows.Count > 0) handle = _entries[0].Handle;
            SyncGrid(handle);
        }

        int IndexOf(object row) { for (int i = 0; i < _list.Count; i++) if (ReferenceEquals(_list[i], row)) return i; return -1; }

        void ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) Grid?.Invalidate(); else RefreshData();
        }

        /// <summary>Adds a column for each field; the refresh under way shows them, not one refresh per column added.</summary>
        void PopulateColumns()
        {
            if (_list.Count == 0 && !(_list is ITypedList)) return;
            _syncing++;
            try
            {
                foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(_list))
                    if (Columns[p.Name] == null) Columns.AddVisible(p.Name, p.DisplayName);
            }
            finally { _syncing--; }
        }

        IEnumerable<GridColumn> GroupColumns => Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex);

        /// <summary>
        /// Every group entry is followed at once by all of its data rows, and nothing in this stub
        /// collapses a group. DevExpress instead shows group rows collapsed until the user expands
        /// them, so RowCount and the rows on screen differ from the library whenever columns are
        /// grouped.
        /// </summary>
        void Rebuild()
        {
            _dataRows.Clear();
            for (int i = 0; i < _list.Count; i++) if (IsRowVisible(i)) _dataRows.Add(i);
            var groups = GroupColumns.ToList();
            var sorts = groups.Concat(Columns.Where(c => c.GroupIndex < 0 && c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex)).ToList();
            if (sorts.Count > 0)
            {
                var keys = _dataRows.ToArray();
                var ordered = keys.Select((listIndex, pos) => (listIndex, pos)).ToList();
                ordered.Sort((a, b) => { int r = CompareRows(a.listIndex, b.listIndex, sorts); return r != 0 ? r : a.pos.CompareTo(b.pos); });
                _dataRows.Clear();
                _dataRows.AddRange(ordered.Select(x => x.listIndex));
            }
            _entries.Clear();
            var current = new object[groups.Count];
            int groupHandle = -1;
            for (int d = 0; d < _dataRows.Count; d++)
            {
                for (int level = 0; level < groups.Count; level++)
                {
                    var value = GroupValue(_dataRows[d], groups[level]);
                    bool newGroup = d == 0 || !Equals(current[level], value);
                    if (!newGroup) continue;
                    current[level] = value;
                    for (int deeper = level + 1; deeper < groups.Count; deeper++) current[deeper] = new object();
                    _entries.Add(new Entry { Handle = groupHandle--, Level = level, FirstData = d, GroupColumn = groups[level], GroupValue = value });
                }
                _entries.Add(new Entry { Handle = d, ListIndex = _dataRows[d], Level = groups.Count });
            }
        }

        object GroupValue(int listIndex, GridColumn column)
            => string.IsNullOrEmpty(column.FieldNameSortGroup) ? GetListValue(listIndex, column) : GetListValue(listIndex, column, column.FieldNameSortGroup);

        int CompareRows(int a, int b, List<GridColumn> sorts)
        {
            foreach (var c in sorts)
            {
                var order = c.SortOrder == ColumnSortOrder.None ? ColumnSortOrder.Ascending : c.SortOrder;
                object va = GroupValue(a, c), vb = GroupValue(b, c);
                int r = 0;
                bool handled = false;
                if (c.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
                {
                    var e = new CustomColumnSortEventArgs(c, va, vb, _list[a], _list[b], a, b, order);
                    CustomColumnSort(this, e);
                    if (handled = e.Handled) r = e.Result;
                }
                if (!handled)
                    r = c.SortMode == ColumnSortMode.DisplayText
                        ? string.Compare(GetDisplayText(a, c, va, false), GetDisplayText(b, c, vb, false), StringComparison.CurrentCulture)
                        : DataHelper.Compare(va, vb);
                if (order == ColumnSortOrder.Descending) r = -r;
                if (r != 0) return r;
            }
            return 0;
        }

        bool IsRowVisible(int listIndex)
        {
            bool visible = _findText.Length == 0 || VisibleColumns.Any(c =>
                GetDisplayText(listIndex, c, GetListValue(listIndex, c), false).IndexOf(_findText, StringComparison.CurrentCultureIgnoreCase) >= 0);
            if (CustomRowFilter == null) return visible;
            var e = new RowFilterEventArgs(listIndex, visible);
            CustomRowFilter(this, e);
            return e.Handled ? e.Visible : visible;
        }

        /// <summary>Shows only the rows with the text in a visible column's display text.</summary>
        internal void ApplyFindFilter(string text) { _findText = text ?? ""; RefreshData(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }

        void BeginSort() => _sortLock++;
        void EndSort() { if (_sortLock > 0 && --_sortLock == 0) RefreshData(); }
        public void BeginDataUpdate() => BeginSort();
        public void EndDataUpdate() => EndSort();
        public void BeginUpdate() => BeginSort();
        public void EndUpdate() => EndSort();
        public void BeginInit() => BeginSort();
        public void EndInit() => EndSort();
        public void ClearSorting() { BeginSort(); try { foreach (var c in Columns) c.SortOrder = ColumnSortOrder.None; } finally { EndSort(); } }

        // ---- focus and selection ----------------------------------------------------------------------------

        public int FocusedRowHandle
        {
            get => _focusedHandle;
            set
            {
                if (Grid == null) { SetFocused(value); return; }
                int rowIndex = _entries.FindIndex(e => e.Handle == value);
                if (rowIndex < 0 || Grid.ColumnCount == 0) { SetFocused(rowIndex < 0 ? GridControl.InvalidRowHandle : value); return; }
                _syncing++;
                try
                {
                    // Moving the current cell selects its row alone, so a row that is current already keeps the selection.
                    if (Grid.CurrentCell?.RowIndex != rowIndex)
                        Grid.CurrentCell = Grid.Rows[rowIndex].Cells[Grid.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index];
                    if (!OptionsSelection.MultiSelect) { Grid.ClearSelection(); Grid.Rows[rowIndex].Selected = true; }
                }
                finally { _syncing--; }
                SetFocused(value);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        void SetFocused(int handle)
        {
            if (handle == _focusedHandle) return;
            int previous = _focusedHandle;
            _focusedHandle = handle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
        }

        public int[] GetSelectedRows()
        {
            if (Grid == null) return IsValidRowHandle(_focusedHandle) ? new[] { _focusedHandle } : new int[0];
            return Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).Where(i => i < _entries.Count).Select(i => _entries[i].Handle).ToArray();
        }

        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);
        public void SelectRow(int rowHandle) => SetSelected(rowHandle, true);
        public void UnselectRow(int rowHandle) => SetSelected(rowHandle, false);
        public void ClearSelection() { Grid?.ClearSelection(); SelectionChanged?.Invoke(this, EventArgs.Empty); }
        public void SelectAll() { if (OptionsSelection.MultiSelect) Grid?.SelectAll(); SelectionChanged?.Invoke(this, EventArgs.Empty); }

        void SetSelected(int rowHandle, bool selected)
        {
            int i = _entries.FindIndex(e => e.Handle == rowHandle);
            if (i < 0 || Grid == null) return;
            if (selected && !OptionsSelection.MultiSelect) Grid.ClearSelection();
            Grid.Rows[i].Selected = selected;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void MakeRowVisible(int rowHandle)
        {
            int i = _entries.FindIndex(e => e.Handle == rowHandle);
            if (Grid == null || i < 0 || Grid.DisplayedRowCount(false) == 0) return;
            if (i < Grid.FirstDisplayedScrollingRowIndex || i >= Grid.FirstDisplayedScrollingRowIndex + Grid.DisplayedRowCount(false))
                Grid.FirstDisplayedScrollingRowIndex = i;
        }

        public void BestFitColumns() => Grid?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        internal void BestFitColumn(GridColumn column) { var c = GridColumnOf(column); if (c != null) Grid.AutoResizeColumn(c.Index, DataGridViewAutoSizeColumnMode.AllCells); }
        public void CloseEditor() => Grid?.EndEdit();
        public bool Editable => OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;

        // ---- the DataGridView ---------------------------------------------------------------------------------

        protected override void OnAttached()
        {
            var g = Grid;
            g.CellValueNeeded += CellValueNeeded;
            g.CellValuePushed += CellValuePushed;
            g.CellFormatting += CellFormatting;
            g.CellBeginEdit += CellBeginEdit;
            g.ColumnHeaderMouseClick += ColumnHeaderMouseClick;
            g.SelectionChanged += GridSelectionChanged;
            g.CellDoubleClick += GridDoubleClick;
            g.CellClick += GridClick;
            g.ColumnWidthChanged += ColumnWidthChanged;
            g.CurrentCellDirtyStateChanged += CurrentCellDirty;
            g.CellErrorTextNeeded += CellErrorTextNeeded;
            g.RowErrorTextNeeded += RowErrorTextNeeded;
            RefreshData();
        }

        protected override void OnDetaching()
        {
            var g = Grid;
            g.CellValueNeeded -= CellValueNeeded;
            g.CellValuePushed -= CellValuePushed;
            g.CellFormatting -= CellFormatting;
            g.CellBeginEdit -= CellBeginEdit;
            g.ColumnHeaderMouseClick -= ColumnHeaderMouseClick;
            g.SelectionChanged -= GridSelectionChanged;
            g.CellDoubleClick -= GridDoubleClick;
            g.CellClick -= GridClick;
            g.ColumnWidthChanged -= ColumnWidthChanged;
            g.CurrentCellDirtyStateChanged -= CurrentCellDirty;
            g.CellErrorTextNeeded -= CellErrorTextNeeded;
            g.RowErrorTextNeeded -= RowErrorTextNeeded;
            g.Rows.Clear();
            g.Columns.Clear();
        }

        internal void OnColumnsChanged() { if (_syncing == 0) RefreshData(); }

        void ApplyOptions()
        {
            var g = Grid;
            if (g == null) return;
            g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            g.RowHeadersVisible = OptionsView.ShowIndicator;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.DefaultCellStyle.WrapMode = OptionsView.RowAutoHeight ? DataGridViewTriState.True : DataGridViewTriState.False;
            g.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.DisplayedCells : DataGridViewAutoSizeRowsMode.None;
            g.CellBorderStyle = OptionsView.ShowVerticalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.SingleHorizontal : DataGridViewCellBorderStyle.Single;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.BorderStyle = BorderStyle == XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            g.ReadOnly = !Editable;
            g.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            Appearance.Row.ApplyTo(g);
            if (Appearance.Row.Options.UseBackColor) { g.DefaultCellStyle.BackColor = Appearance.Row.BackColor; g.BackgroundColor = Appearance.Row.BackColor; }
            if (Appearance.Empty.Options.UseBackColor) g.BackgroundColor = Appearance.Empty.BackColor;
            if (Appearance.Row.Options.UseForeColor) g.DefaultCellStyle.ForeColor = Appearance.Row.ForeColor;
            if (Appearance.Row.Options.UseFont) g.DefaultCellStyle.Font = Appearance.Row.Font;
            if (Appearance.SelectedRow.Options.UseBackColor) g.DefaultCellStyle.SelectionBackColor = Appearance.SelectedRow.BackColor;
            else if (Appearance.FocusedRow.Options.UseBackColor) g.DefaultCellStyle.SelectionBackColor = Appearance.FocusedRow.BackColor;
            if (Appearance.HeaderPanel.Options.UseFont) g.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
            if (Appearance.HeaderPanel.Options.UseForeColor) g.ColumnHeadersDefaultCellStyle.ForeColor = Appearance.HeaderPanel.ForeColor;
        }

        static bool IsCheckColumn(GridColumn c, Type fieldType) => c.ColumnEdit is BaseRepositoryItemCheckEdit || c.ColumnEdit == null && (fieldType == typeof(bool) || fieldType == typeof(bool?));

        void SyncGrid(int focusHandle)
        {
            var g = Grid;
            if (g == null) { _focusedHandle = IsValidRowHandle(focusHandle) ? focusHandle : GridControl.InvalidRowHandle; return; }
            _syncing++;
            try
            {
                ApplyOptions();
                var visible = VisibleColumns.ToList();
                var sample = _list.Count > 0 ? _list[0] : null;
                bool same = g.Columns.Count == visible.Count && visible.Select((c, i) => g.Columns[i].Tag == c).All(x => x);
                if (!same)
                {
                    g.Rows.Clear();
                    g.Columns.Clear();
                    foreach (var c in visible)
                    {
                        var type = c.IsUnbound ? typeof(object) : DataHelper.GetFieldType(sample, c.FieldName);
                        DataGridViewColumn column = IsCheckColumn(c, type) ? new DataGridViewCheckBoxColumn { ThreeState = false }
                            : typeof(Image).IsAssignableFrom(type) ? new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Normal }
                            : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                        column.Tag = c;
                        column.Name = c.Name ?? c.FieldName;
                        g.Columns.Add(column);
                    }
                }
                foreach (DataGridViewColumn column in g.Columns)
                {
                    var c = (GridColumn)column.Tag;
                    column.HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : "";
                    column.Width = Math.Max(c.Width, column.MinimumWidth);
                    column.ReadOnly = !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly;
                    column.Resizable = c.OptionsColumn.FixedWidth || !c.OptionsColumn.AllowSize ? DataGridViewTriState.False : DataGridViewTriState.True;
                    column.AutoSizeMode = c.OptionsColumn.FixedWidth ? DataGridViewAutoSizeColumnMode.None : DataGridViewAutoSizeColumnMode.NotSet;
                    column.SortMode = DataGridViewColumnSortMode.Programmatic;
                    column.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                    if (c.AppearanceHeader.Options.UseTextOptions)
                        column.HeaderCell.Style.Alignment = (DataGridViewContentAlignment)c.AppearanceHeader.TextOptions.ToContentAlignment(ContentAlignment.MiddleLeft);
                    if (c.AppearanceCell.Options.UseTextOptions)
                        column.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)c.AppearanceCell.TextOptions.ToContentAlignment(ContentAlignment.MiddleLeft);
                }
                g.RowCount = _entries.Count;
                g.Invalidate();
            }
            finally { _syncing--; }
            if (IsValidRowHandle(focusHandle)) FocusedRowHandle = focusHandle; else SetFocused(GridControl.InvalidRowHandle);
        }

        GridColumn ColumnAt(int columnIndex) => columnIndex >= 0 && columnIndex < Grid.Columns.Count ? Grid.Columns[columnIndex].Tag as GridColumn : null;
        DataGridViewColumn GridColumnOf(GridColumn column) => Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);

        void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _entries.Count) return;
            var entry = _entries[e.RowIndex];
            var column = ColumnAt(e.ColumnIndex);
            if (column == null) return;
            if (entry.IsGroup)
            {
                bool first = Grid.Columns[e.ColumnIndex].DisplayIndex == Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Min(c => c.DisplayIndex);
                e.Value = first ? new string(' ', entry.Level * 2) + GroupRowText(entry) : null;
                return;
            }
            var value = GetListValue(entry.ListIndex, column);
            if (Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                e.Value = column.ColumnEdit is BaseRepositoryItemCheckEdit check ? check.GetCheckState(value) == CheckState.Checked : value is bool b && b;
            else if (Grid.Columns[e.ColumnIndex] is DataGridViewImageColumn) e.Value = value as Image;
            else
            {
                var text = GetDisplayText(entry.ListIndex, column, value, false);
                e.Value = DrawsHtml(column.ColumnEdit) ? XtraEditors.Html.ToPlainText(text) : text;
            }
        }

        /// <summary>The text of a group row: "Column: value".</summary>
        string GroupRowText(Entry entry)
        {
            var text = entry.GroupColumn.Caption + ": " + GetDisplayText(_dataRows[entry.FirstData], entry.GroupColumn, entry.GroupValue, true);
            return GetGroupRowDisplayText(entry.Handle, text);
        }

        /// <summary>Whether a column editor's AllowHtmlDraw setting (where its kind has one) is True.</summary>
        static bool DrawsHtml(RepositoryItem edit)
            => edit != null && TypeDescriptor.GetProperties(edit)["AllowHtmlDraw"]?.GetValue(edit) is DefaultBoolean b && b == DefaultBoolean.True;

        void CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _entries.Count || _entries[e.RowIndex].IsGroup) return;
            var column = ColumnAt(e.ColumnIndex);
            if (column == null) return;
            int handle = _entries[e.RowIndex].Handle;
            object value = e.Value;
            if (column.ColumnEdit is BaseRepositoryItemCheckEdit check) value = check.GetValue(value is bool b && b ? CheckState.Checked : CheckState.Unchecked);
            else if (value is string text)
            {
                var type = column.IsUnbound ? typeof(object) : DataHelper.GetFieldType(_list[_entries[e.RowIndex].ListIndex], column.FieldName);
                try { value = column.ColumnEdit != null ? column.ColumnEdit.ParseText(text, type) : DataHelper.Convert(text, type); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is NotSupportedException || ex is ArgumentException) { return; }
            }
            SetRowCellValue(handle, column, value);
        }

        /// <summary>A row that is an IDXDataErrorInfo shows its errors on its cells and row header.</summary>
        void CellErrorTextNeeded(object sender, DataGridViewCellErrorTextNeededEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _entries.Count || _entries[e.RowIndex].IsGroup) return;
            if (_list[_entries[e.RowIndex].ListIndex] is IDXDataErrorInfo row && ColumnAt(e.ColumnIndex) is GridColumn column && !column.IsUnbound)
            {
                var info = new ErrorInfo();
                row.GetPropertyError(column.FieldName, info);
                e.ErrorText = info.ErrorType == ErrorType.None ? "" : info.ErrorText;
            }
        }

        void RowErrorTextNeeded(object sender, DataGridViewRowErrorTextNeededEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _entries.Count || _entries[e.RowIndex].IsGroup) return;
            if (_list[_entries[e.RowIndex].ListIndex] is IDXDataErrorInfo row)
            {
                var info = new ErrorInfo();
                row.GetError(info);
                e.ErrorText = info.ErrorType == ErrorType.None ? "" : info.ErrorText;
            }
        }

        void CurrentCellDirty(object sender, EventArgs e)
        {
            if (Grid.CurrentCell is DataGridViewCheckBoxCell) Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        void CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= _entries.Count) return;
            var entry = _entries[e.RowIndex];
            if (entry.IsGroup)
            {
                e.CellStyle.Font = new Font(e.CellStyle.Font ?? Grid.Font, FontStyle.Bold);
                e.CellStyle.BackColor = SystemColors.ControlLight;
                return;
            }
            if (RowStyle == null) return;
            var args = new RowStyleEventArgs(entry.Handle, new AppearanceObject());
            RowStyle(this, args);
            var a = args.Appearance;
            if (a.Options.UseForeColor) { e.CellStyle.ForeColor = a.ForeColor; if (args.HighPriority) e.CellStyle.SelectionForeColor = a.ForeColor; }
            if (a.Options.UseBackColor) { e.CellStyle.BackColor = a.BackColor; if (args.HighPriority) e.CellStyle.SelectionBackColor = a.BackColor; }
            if (a.Options.UseFont && a.Font != null) e.CellStyle.Font = a.Font;
        }

        void CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var column = ColumnAt(e.ColumnIndex);
            e.Cancel = !Editable || e.RowIndex >= _entries.Count || _entries[e.RowIndex].IsGroup || column == null || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly;
        }

        /// <summary>A header click sorts by that column: ascending, then descending; other columns stop sorting unless Ctrl is held.</summary>
        void ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Ctrl+click keeps the other sort columns and adds this one, and a plain click clears
            // them. In DevExpress, Shift+click adds a column to the sort and Ctrl+click clears
            // that column's sorting.
            var column = ColumnAt(e.ColumnIndex);
            if (column == null || e.Button != MouseButtons.Left || !OptionsCustomization.AllowSort || column.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            var next = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            BeginSort();
            try
            {
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == 0)
                    foreach (var c in Columns) if (c.GroupIndex < 0) { c.SortOrder = ColumnSortOrder.None; c.SortIndex = -1; }
                column.SortOrder = next;
                column.SortIndex = Columns.Count(c => c != column && c.SortOrder != ColumnSortOrder.None);
            }
            finally { EndSort(); }
        }

        void GridSelectionChanged(object sender, EventArgs e)
        {
            if (_syncing > 0) return;
            var row = Grid.CurrentCell?.RowIndex ?? -1;
            SetFocused(row >= 0 && row < _entries.Count ? _entries[row].Handle : GridControl.InvalidRowHandle);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        void ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (_syncing > 0 || !(e.Column.Tag is GridColumn c)) return;
            _syncing++;
            try { c.Width = e.Column.Width; } finally { _syncing--; }
        }

        void GridDoubleClick(object sender, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) RaiseDoubleClick(); }
        void GridClick(object sender, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) RaiseClick(); }

        /// <summary>The text shown on a group row; a derived view may change it.</summary>
        protected virtual string GetGroupRowDisplayText(int rowHandle, string text) => text;
        public string GetGroupRowDisplayText(int rowHandle)
        {
            var entry = EntryOf(rowHandle);
            return entry == null || !entry.IsGroup ? "" : GroupRowText(entry);
        }

        /// <summary>Row height and the header's height, for the view info.</summary>
        internal int RowHeight => Grid?.RowTemplate.Height ?? 22;
        internal int HeaderHeight => Grid != null && Grid.ColumnHeadersVisible ? Grid.ColumnHeadersHeight : 0;

        protected override void Dispose(bool disposing)
        {
            if (disposing && _bindingList != null) _bindingList.ListChanged -= ListChanged;
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public abstract class ViewOptions
    {
        internal Action Changed;
        protected void Set<T>(ref T field, T value) { if (!EqualityComparer<T>.Default.Equals(field, value)) { field = value; Changed?.Invoke(); } }
    }

    public class GridOptionsView : ViewOptions
    {
        bool _headers = true, _indicator = true, _autoWidth = true, _autoHeight, _vLines = true, _groupPanel = true;
        public bool ShowColumnHeaders { get => _headers; set => Set(ref _headers, value); }
        public bool ShowIndicator { get => _indicator; set => Set(ref _indicator, value); }
        public bool ColumnAutoWidth { get => _autoWidth; set => Set(ref _autoWidth, value); }
        public bool RowAutoHeight { get => _autoHeight; set => Set(ref _autoHeight, value); }
        /// <summary>
        /// No group panel is drawn anywhere in this stub, so this value changes nothing on screen,
        /// unlike DevExpress, which shows the panel above the column headers while it is true.
        /// </summary>
        public bool ShowGroupPanel { get => _groupPanel; set => Set(ref _groupPanel, value); }
        public DefaultBoolean ShowVerticalLines { get => _vLines ? DefaultBoolean.Default : DefaultBoolean.False; set => Set(ref _vLines, value != DefaultBoolean.False); }
        /// <summary>
        /// Stored only: a grouped column stays visible here whatever this holds, while DevExpress,
        /// where it defaults to false, hides grouped columns from the column headers unless it is
        /// set to true.
        /// </summary>
        public bool ShowGroupedColumns { get; set; }
    }

    public class GridOptionsSelection : ViewOptions
    {
        bool _multi;
        public bool MultiSelect { get => _multi; set => Set(ref _multi, value); }
        /// <summary>
        /// Stored only; the focused cell is never painted apart from its row here, unlike
        /// DevExpress, which gives the focused cell its own look while this is true.
        /// </summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class GridOptionsBehavior : ViewOptions
    {
        bool _editable = true, _readOnly;
        public bool Editable { get => _editable; set => Set(ref _editable, value); }
        public bool ReadOnly { get => _readOnly; set => Set(ref _readOnly, value); }
        public bool AutoPopulateColumns { get; set; } = true;
    }

    public class GridOptionsCustomization : ViewOptions
    {
        bool _sort = true, _move = true;
        public bool AllowSort { get => _sort; set => Set(ref _sort, value); }
        public bool AllowColumnMoving { get => _move; set => Set(ref _move, value); }
        /// <summary>
        /// AllowGroup, AllowFilter and AllowQuickHideColumns are stored only. This stub has no
        /// group panel, filter drop-downs or column hiding for them to switch, features that
        /// DevExpress offers and turns on or off with these options.
        /// </summary>
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        /// <summary>
        /// Never read, so rows selected while the grid lacks focus keep the selected look here,
        /// unlike DevExpress, which paints them with this appearance.
        /// </summary>
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
    }

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
        public bool HighPriority { get; set; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    /// <summary>A table of rows: every column shows a field of the row (or unbound data); rows are filtered,
    /// sorted by the columns' sort order and grouped by the columns with a GroupIndex.</summary>
    public class GridView : ColumnView
    {
        public GridView() { }
        public GridView(GridControl grid) { grid.MainView = this; }
        public ViewInfo.GridViewInfo GetViewInfo() => new ViewInfo.GridViewInfo(this);
    }

}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridViewInfo
    {
        readonly GridView _view;
        internal GridViewInfo(GridView view) { _view = view; }

        /// <summary>The height that shows the header and every row, at most the height of the bounds given.</summary>
        public int CalcRealViewHeight(Rectangle viewRect, bool full = true)
        {
            int height = _view.HeaderHeight + _view.RowCount * _view.RowHeight + 2;
            return full ? Math.Min(height, viewRect.Height) : height;
        }
    }
}
