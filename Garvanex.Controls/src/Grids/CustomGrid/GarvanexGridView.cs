using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Garvanex.Controls.Grids.Helpers;

namespace Garvanex.Controls.Grids.CustomGrid
{
    /// <summary>
    /// How rows are coloured.
    /// </summary>
    public enum RowColoringMode
    {
        /// <summary>
        /// Rows keep the colours the RowStyle handlers give.
        /// </summary>
        Color,

        /// <summary>
        /// Alternate rows are shaded, so rows sorted by a column stand out in bands.
        /// </summary>
        SortedRowsByColumn
    }

    /// <summary>
    /// Carries a group row's caption to CalculatingGroupRowDisplayText handlers, which may replace
    /// Text; the view then draws whatever Text holds afterwards.
    /// </summary>
    public class GroupRowDisplayTextEventArgs : EventArgs
    {
        public GroupRowDisplayTextEventArgs(int rowHandle, GridColumn column, string text)
        {
            RowHandle = rowHandle;
            Column = column;
            Text = text;
        }

        public int RowHandle { get; }

        /// <summary>
        /// The first grouped column, by group order, whose group value for this row is not null; it
        /// is null when no grouped column has a value.
        /// </summary>
        public GridColumn Column { get; }

        public string Text { get; set; }
    }

    /// <summary>
    /// Grid view with the usual Garvanex setup (fluent: SingleSelect().Readonly()...), row double click,
    /// hot tracking, row height limits and a text shown when there are no rows.
    /// </summary>
    public class GarvanexGridView : GridView
    {
        /// <summary>
        /// Created on first use of the GridViewBinder property; its constructor also adds it to
        /// _binders.
        /// </summary>
        private GridViewBinder _gridViewBinder;
        /// <summary>
        /// Every binder built on this view, whether through the property or directly, so
        /// GetSearchDelegates can cover all of their columns.
        /// </summary>
        private readonly List<GridViewBinder> _binders = new List<GridViewBinder>();
        private GridViewHandler _gridViewHandler;
        private DataGridView _grid;
        /// <summary>
        /// Row index of the DataGridView cell under the mouse, or -1 when there is none; OnRowStyle
        /// compares it with the row handle being styled.
        /// </summary>
        private int _hotRow = -1;
        /// <summary>
        /// Zero or less means no lower limit; MaxRowHeight works the same way for the upper limit.
        /// </summary>
        private int _minRowHeight;
        private int _maxRowHeight;

        public GarvanexGridView()
        {
            // The double click applies to the focused row, and RaiseRowDoubleClicked ignores group
            // rows and invalid handles.
            DoubleClick += (s, e) => RaiseRowDoubleClicked(FocusedRowHandle);
            RowStyle += OnRowStyle;
        }

        public event EventHandler<RowDoubleClickedEventArgs> RowDoubleClicked;

        public event EventHandler<GroupRowDisplayTextEventArgs> CalculatingGroupRowDisplayText;

        /// <summary>
        /// Columns of this view bound to row properties.
        /// </summary>
        public GridViewBinder GridViewBinder => _gridViewBinder ?? (_gridViewBinder = new GridViewBinder(this));

        /// <summary>
        /// Keeps the focused and selected rows in step with a view model.
        /// </summary>
        public GridViewHandler GridViewHandler => _gridViewHandler ?? (_gridViewHandler = new GridViewHandler(this));

        /// <summary>
        /// The texts a search looks in: for each searchable, shown, bound column of the binders of this view, the
        /// text the column gives a row.
        /// </summary>
        public List<Func<object, string>> GetSearchDelegates()
        {
            // Column visibility is checked when this method is called, so the list reflects that
            // moment. Each delegate reads the column's field from a row through
            // DataHelper.GetValue, formats it with FormatForSearch, and turns a null result into
            // an empty string before stripping HTML.
            return _binders.SelectMany(x => x.Columns)
                .Where(x => x.IsSearchable && x.GridColumn.Visible && !x.GridColumn.IsUnbound)
                .Select(x => (Func<object, string>)(row => Html.ToPlainText(x.FormatForSearch(DataHelper.GetValue(row, x.GridColumn.FieldName)) ?? string.Empty)))
                .ToList();
        }

        internal void AddBinder(GridViewBinder binder) => _binders.Add(binder);

        public bool DrawGroupLines { get; set; }

        /// <summary>
        /// A group row may be selected even when none of its rows is.
        /// </summary>
        public bool AllowGroupSelectionWhenNoChildrenSelected { get; set; }

        public Color HotTrackBackColor { get; set; } = Color.Empty;

        public bool IsHotTrackEnabled { get; set; }

        public bool IsGroupHotTrackEnabled { get; set; }

        /// <summary>
        /// Ctrl+I inverts the selection (null: only with multi-select).
        /// </summary>
        public bool? EnableInvertSelection { get; set; }

        /// <summary>
        /// Column searched when the user types in the grid.
        /// </summary>
        public GridColumn QuickSearchGridColumn { get; set; }

        public RowColoringMode RowColoringMode { get; set; }

        /// <summary>
        /// Text drawn on the empty grid.
        /// </summary>
        public string NoDataText { get; set; }

        public int MinRowHeight
        {
            get => _minRowHeight;
            // Setting this applies the limits at once if a DataGridView is attached; otherwise
            // OnAttached applies them.
            set { _minRowHeight = value; ApplyRowHeight(); }
        }

        public int MaxRowHeight
        {
            get => _maxRowHeight;
            set { _maxRowHeight = value; ApplyRowHeight(); }
        }

        public GarvanexGridView MultiSelect()
        {
            OptionsSelection.MultiSelect = true;
            return this;
        }

        public GarvanexGridView SingleSelect()
        {
            OptionsSelection.MultiSelect = false;
            return this;
        }

        public GarvanexGridView Readonly()
        {
            OptionsBehavior.Editable = false;
            OptionsBehavior.ReadOnly = true;
            return this;
        }

        /// <summary>
        /// The focused row is also selected.
        /// </summary>
        public GarvanexGridView AutoSelectFocused()
        {
            // Every call subscribes another handler. Group rows and rows that are already selected
            // are left alone.
            FocusedRowChanged += (s, e) =>
            {
                if (IsDataRow(e.FocusedRowHandle) && !IsRowSelected(e.FocusedRowHandle))
                    SelectRow(e.FocusedRowHandle);
            };
            return this;
        }

        /// <summary>
        /// Only data rows can be selected, not group rows.
        /// </summary>
        public GarvanexGridView RestrictSelection()
        {
            // The handles are copied with ToList before any are unselected, because unselecting
            // changes the selection being read.
            SelectionChanged += (s, e) =>
            {
                if (AllowGroupSelectionWhenNoChildrenSelected)
                    return;

                foreach (var handle in GetSelectedRows().Where(IsGroupRow).ToList())
                    UnselectRow(handle);
            };
            return this;
        }

        public GarvanexGridView CapitalizeColumnCaptions()
        {
            // Only the first character is upper-cased, using the current culture, so "order date"
            // becomes "Order date". Only columns that exist at the time of the call are changed.
            var textInfo = CultureInfo.CurrentCulture.TextInfo;
            foreach (GridColumn column in Columns)
            {
                if (!string.IsNullOrEmpty(column.Caption))
                    column.Caption = textInfo.ToUpper(column.Caption[0]) + column.Caption.Substring(1);
            }

            return this;
        }

        /// <summary>
        /// Images for the &lt;image=N&gt; tags of HTML cells and group rows.
        /// </summary>
        public DevExpress.Utils.ImageCollection HtmlImages { get; private set; }

        public GarvanexGridView SetHtmlImages(DevExpress.Utils.ImageCollection images)
        {
            HtmlImages = images;
            // Only columns that already exist and use a RepositoryItemGlyphSkinnedTextEdit receive
            // the images; columns added later get none from this call.
            foreach (GridColumn column in Columns)
            {
                if (column.ColumnEdit is Garvanex.Controls.Editors.GlyphSkinnedTextEdit.RepositoryItemGlyphSkinnedTextEdit edit)
                    edit.HtmlImages = images;
            }

            return this;
        }

        public GarvanexGridView ColumnAutoWidth(bool value = true)
        {
            OptionsView.ColumnAutoWidth = value;
            return this;
        }

        public GarvanexGridView RowAutoHeight(bool value = true, int maxRowHeight = 0)
        {
            OptionsView.RowAutoHeight = value;
            // A maxRowHeight of 0, the default, removes any upper limit set before.
            MaxRowHeight = maxRowHeight;
            return this;
        }

        /// <summary>
        /// Plain list look: no indicator, no group panel, no column moving, no vertical lines.
        /// </summary>
        public GarvanexGridView DefaultUi()
        {
            OptionsView.ShowIndicator = false;
            OptionsView.ShowGroupPanel = false;
            OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            OptionsCustomization.AllowColumnMoving = false;
            OptionsCustomization.AllowGroup = false;
            OptionsSelection.EnableAppearanceFocusedCell = false;
            return this;
        }

        /// <summary>
        /// Look of a grouped list: grouped columns hidden, group rows drawn with lines.
        /// </summary>
        public GarvanexGridView DefaultGroupUi()
        {
            OptionsView.ShowGroupedColumns = false;
            DrawGroupLines = true;
            return this;
        }

        internal void RaiseRowDoubleClicked(int rowHandle)
        {
            if (!IsDataRow(rowHandle))
                return;

            RowDoubleClicked?.Invoke(this, new RowDoubleClickedEventArgs(rowHandle, GetRow(rowHandle)));
        }

        protected override string GetGroupRowDisplayText(int rowHandle, string text)
        {
            if (CalculatingGroupRowDisplayText == null)
                return text;

            // Grouped columns are tried in GroupIndex order, and the first with a non-null group
            // value for this row is passed to handlers as the column.
            var column = Columns.Cast<GridColumn>()
                                .Where(c => c.GroupIndex >= 0)
                                .OrderBy(c => c.GroupIndex)
                                .FirstOrDefault(c => GetGroupRowValue(rowHandle, c) != null);

            var args = new GroupRowDisplayTextEventArgs(rowHandle, column, text);
            CalculatingGroupRowDisplayText(this, args);
            return args.Text;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Only the first DataGridView child of the GridControl is used; without one, the view
            // gets no hot-tracking, no empty text, no key handling and no height limits.
            _grid = GridControl?.Controls.OfType<DataGridView>().FirstOrDefault();
            if (_grid == null)
                return;

            _grid.CellMouseEnter += OnCellMouseEnter;
            _grid.MouseLeave += OnGridMouseLeave;
            _grid.Paint += OnGridPaint;
            _grid.KeyDown += OnGridKeyDown;
            ApplyRowHeight();
        }

        protected override void OnDetaching()
        {
            // Handlers are removed before base detaching so the old DataGridView no longer calls
            // into this view.
            if (_grid != null)
            {
                _grid.CellMouseEnter -= OnCellMouseEnter;
                _grid.MouseLeave -= OnGridMouseLeave;
                _grid.Paint -= OnGridPaint;
                _grid.KeyDown -= OnGridKeyDown;
                _grid = null;
            }

            base.OnDetaching();
        }

        private void ApplyRowHeight()
        {
            if (_grid == null)
                return;

            // Example: with a template height of 22, a minimum of 25 gives 25, and a maximum of 20
            // gives 20; when both are 0 the height stays 22.
            var height = _grid.RowTemplate.Height;
            if (_minRowHeight > 0)
                height = Math.Max(height, _minRowHeight);
            if (_maxRowHeight > 0)
                height = Math.Min(height, _maxRowHeight);

            _grid.RowTemplate.Height = height;
        }

        private void OnRowStyle(object sender, RowStyleEventArgs e)
        {
            // Hot-tracking wins over banding and needs a colour, an attached DataGridView and a
            // tracked row; group rows qualify only when IsGroupHotTrackEnabled is set.
            if (IsHotTrackEnabled && !HotTrackBackColor.IsEmpty && _grid != null && _hotRow >= 0 && _hotRow == e.RowHandle && (IsGroupHotTrackEnabled || IsDataRow(e.RowHandle)))
            {
                e.Appearance.BackColor = HotTrackBackColor;
                return;
            }

            // Odd data row handles (1, 3, 5, ...) get the shaded colour, so rows alternate in
            // pairs of plain and shaded. High-priority appearances are left unchanged.
            if (RowColoringMode == RowColoringMode.SortedRowsByColumn && IsDataRow(e.RowHandle) && e.RowHandle % 2 == 1 && !e.HighPriority)
                e.Appearance.BackColor = SystemColors.ControlLightLight.ChangeColorBrightness(-0.03f);
        }

        private void OnCellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (!IsHotTrackEnabled || e.RowIndex == _hotRow)
                return;

            // Both the row that loses the hover and the row that gains it are repainted, and only
            // if their indexes are within the grid's current row count.
            var old = _hotRow;
            _hotRow = e.RowIndex;
            if (old >= 0 && old < _grid.RowCount)
                _grid.InvalidateRow(old);
            if (_hotRow >= 0 && _hotRow < _grid.RowCount)
                _grid.InvalidateRow(_hotRow);
        }

        private void OnGridMouseLeave(object sender, EventArgs e)
        {
            if (_hotRow >= 0 && _hotRow < _grid.RowCount)
                _grid.InvalidateRow(_hotRow);
            // Reset after repainting, so the old row is redrawn without the hot colour.
            _hotRow = -1;
        }

        private void OnGridPaint(object sender, PaintEventArgs e)
        {
            // The message is drawn only when the view has no rows at all, centred and wrapped in
            // the DataGridView's client area.
            if (RowCount > 0 || string.IsNullOrEmpty(NoDataText))
                return;

            TextRenderer.DrawText(e.Graphics, NoDataText, _grid.Font, _grid.ClientRectangle, SystemColors.GrayText,
                                  TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.I && (EnableInvertSelection ?? OptionsSelection.MultiSelect) && OptionsSelection.MultiSelect)
            {
                var selected = GetSelectedRows();
                for (var handle = 0; handle < DataRowCount; handle++)
                {
                    if (selected.Contains(handle))
                        UnselectRow(handle);
                    else
                        SelectRow(handle);
                }

                e.Handled = true;
                return;
            }

            if (QuickSearchGridColumn != null && !e.Control && !e.Alt && e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z)
            {
                var letter = ((char)e.KeyCode).ToString();
                // The search starts at the row after the focused one and wraps around, so the
                // focused row is checked last. Example: with 5 rows and row 3 focused, rows 4, 0,
                // 1, 2, 3 are tried. A negative focused handle counts as 0.
                for (var offset = 1; offset <= DataRowCount; offset++)
                {
                    var handle = (Math.Max(0, FocusedRowHandle) + offset) % Math.Max(1, DataRowCount);
                    var text = GetRowCellDisplayText(handle, QuickSearchGridColumn) ?? string.Empty;
                    if (text.StartsWith(letter, StringComparison.CurrentCultureIgnoreCase))
                    {
                        FocusedRowHandle = handle;
                        MakeRowVisible(handle);
                        e.Handled = true;
                        return;
                    }
                }
            }
        }
    }
}
