/*
 * Builds DevExpress grid columns from row-property selector expressions and controls which rows a
 * column view shows. Each column is wrapped in a GridColumnBinder that later supplies formatting,
 * search text and sort comparison. The constructor hooks the view's row filter, display text and
 * custom sort events, so every filter, drawn cell and sort passes through this binder for the
 * columns it made. Row visibility combines one predicate, either on the row object or on the data
 * source index, with a list of search words. Each setter calls RefreshData so the view runs the
 * filter again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvanex.Controls.Grids.Helpers
{
    /// <summary>
    /// Kind of a grid column made by <see cref="GridViewBinder"/>.
    /// </summary>
    public enum GridColumnType
    {
        Text,
        String,
        TextEditor,
        Required,
        TextWithHtml,
        HtmlString,
        Image,
        ImageType,
        Search,
        SearchFormatted
    }

    /// <summary>
    /// Builds the columns of a grid view from row properties (fluent: AddColumn(c => c.NewColumn(...).FormatWith(...)))
    /// and decides which rows are visible (row visibility, search text).
    /// </summary>
    public class GridViewBinder
    {
        private readonly ColumnView _view;
        private readonly List<GridColumnBinder> _binders = new List<GridColumnBinder>();
        private Func<object, bool> _rowVisibility;
        /// <summary>
        /// Only one of the two predicates is set at a time; each setter clears the other.
        /// </summary>
        private Func<int, bool> _rowVisibilityByIndex;
        /// <summary>
        /// Empty means search is off; filled by SetSearchString.
        /// </summary>
        private string[] _searchWords = new string[0];
        /// <summary>
        /// Counter for unbound field names, per binder, so they run _unbound1, _unbound2 and so on.
        /// </summary>
        private int _unboundCount;

        public GridViewBinder(ColumnView view)
        {
            _view = view;
            (view as CustomGrid.GarvanexGridView)?.AddBinder(this);
            _view.CustomRowFilter += OnCustomRowFilter;
            _view.CustomColumnDisplayText += OnCustomColumnDisplayText;
            _view.CustomColumnSort += OnCustomColumnSort;
        }

        public ColumnView View => _view;

        /// <summary>
        /// The columns made by this binder, in the order they were added (for searching rows by their texts).
        /// </summary>
        public IReadOnlyList<GridColumnBinder> Columns => _binders;

        /// <summary>
        /// A column bound to the row property the selector names.
        /// </summary>
        public GridColumnBinder NewColumn<TItem, TValue>(GridColumnType type, string caption, int width, Expression<Func<TItem, TValue>> bindingExp)
        {
            // The field name is the property path, so x => x.Customer.Name binds "Customer.Name".
            // The column is only created here; it joins the view through AddColumn.
            var column = new GridColumn { FieldName = GetPath(bindingExp), Caption = caption ?? string.Empty, Width = width, Visible = true };
            return CreateBinder(column, type, typeof(TValue));
        }

        public GridColumnBinder NewColumn<TItem, TValue>(string caption, int width, Expression<Func<TItem, TValue>> selector)
        {
            return NewColumn(GridColumnType.Text, caption, width, selector);
        }

        /// <summary>
        /// An unbound column; its values come from the view's CustomUnboundColumnData handler.
        /// </summary>
        public GridColumnBinder NewColumn(GridColumnType type, string caption = null, int width = 32, UnboundColumnType unboundColumnType = UnboundColumnType.Object)
        {
            // The generated field name keeps this column apart from the other unbound columns of
            // the same binder.
            var column = new GridColumn
            {
                FieldName = "_unbound" + (++_unboundCount).ToString(),
                Caption = caption ?? string.Empty,
                Width = width,
                UnboundType = unboundColumnType,
                Visible = true
            };
            return CreateBinder(column, type, null);
        }

        /// <summary>
        /// An unbound column of values of type T.
        /// </summary>
        public GridColumnBinder NewColumn<T>(GridColumnType type, string caption = null, int width = 32, UnboundColumnType unboundColumnType = UnboundColumnType.Object)
        {
            var binder = NewColumn(type, caption, width, unboundColumnType);
            binder.ValueType = typeof(T);
            return binder;
        }

        /// <summary>
        /// A column of an integer field of the rows (an id, a count), captioned with the field's name.
        /// </summary>
        public GridColumnBinder NewIntegerColumn<TItem>(Expression<Func<TItem, int>> selector)
        {
            // The caption is the field path itself, e.g. "Id", and the width is 75.
            return NewColumn(GridColumnType.Text, GetPath(selector), 75, selector);
        }

        /// <summary>
        /// A text column bound to the row property; <paramref name="colName"/> names the column.
        /// </summary>
        public GridColumnBinder NewTextColumn<TItem, TValue>(string caption = null, int width = 100, Expression<Func<TItem, TValue>> bindingExp = null, string colName = null)
        {
            var binder = NewColumn(GridColumnType.Text, caption, width, bindingExp);
            if (colName != null)
                binder.GridColumn.Name = colName;
            return binder;
        }

        public GridColumnBinder NewTextColumn(string caption, int width = 100, UnboundColumnType unboundColumnType = UnboundColumnType.Object)
        {
            return NewColumn(GridColumnType.Text, caption, width, unboundColumnType);
        }

        /// <summary>
        /// An empty column taking the remaining width.
        /// </summary>
        public GridColumnBinder NewFillerColumn(int width = 0, string colName = "_filler")
        {
            // Unbound string column that cannot be sorted, edited or searched; its field and
            // control name default to "_filler".
            var column = new GridColumn
            {
                FieldName = colName,
                Name = colName,
                Caption = string.Empty,
                Width = width,
                UnboundType = UnboundColumnType.String,
                Visible = true
            };
            column.OptionsColumn.AllowSort = DefaultBoolean.False;
            column.OptionsColumn.AllowEdit = false;
            var binder = CreateBinder(column, GridColumnType.Text, null);
            binder.Search(false);
            return binder;
        }

        public GridViewBinder AddColumn(GridColumnBinder column)
        {
            // Adding the same column twice is harmless: each list gets it once, and visible
            // configuration is applied only on the first add to the view.
            if (!_binders.Contains(column))
                _binders.Add(column);

            if (!_view.Columns.Contains(column.GridColumn))
            {
                // A column the binder does not allow stays hidden even if it was created visible.
                column.GridColumn.Visible &= column.IsAllowed;
                _view.Columns.Add(column.GridColumn);
                if (column.GridColumn.Visible)
                    column.GridColumn.VisibleIndex = _view.Columns.Count(c => c.Visible) - 1;
                column.ApplyVisibleConfigurations();
            }

            return this;
        }

        public GridViewBinder AddColumn(Func<GridViewBinder, GridColumnBinder> create)
        {
            return AddColumn(create(this));
        }

        /// <summary>
        /// The column of the row property the selector names.
        /// </summary>
        public GridColumn GetColumn<TItem, TValue>(Expression<Func<TItem, TValue>> selector)
        {
            return GetColumn(GetPath(selector));
        }

        /// <summary>
        /// The column bound to the field (property path), null when the grid has none.
        /// </summary>
        public GridColumn GetColumn(string fieldName)
        {
            // Searches every column of the view, including those not made by this binder, and
            // returns the first field name match.
            return _view.Columns.Cast<GridColumn>().FirstOrDefault(c => c.FieldName == fieldName);
        }

        /// <summary>
        /// Shows the rows whose IsVisible property is true (rows without it are always shown).
        /// </summary>
        public GridViewBinder SetDefaultRowVisibility()
        {
            return SetRowVisibility(row =>
            {
                // The IsVisible lookup is case-sensitive. Rows that are null, have no such
                // property, or have a non-bool value are shown.
                var property = row == null ? null : TypeDescriptor.GetProperties(row).Find("IsVisible", false);
                return property == null || !(property.GetValue(row) is bool visible) || visible;
            });
        }

        public GridViewBinder SetRowVisibility(Func<object, bool> isVisible)
        {
            _rowVisibility = isVisible;
            _rowVisibilityByIndex = null;
            _view.RefreshData();
            return this;
        }

        /// <summary>
        /// Shows the rows for whose data source index the function returns true.
        /// </summary>
        public GridViewBinder SetRowVisibilityByDataSourceRowIndex(Func<int, bool> isVisible)
        {
            _rowVisibilityByIndex = isVisible;
            _rowVisibility = null;
            _view.RefreshData();
            return this;
        }

        public GridViewBinder ResetVisibility()
        {
            _rowVisibility = null;
            _rowVisibilityByIndex = null;
            _view.RefreshData();
            return this;
        }

        /// <summary>
        /// Shows only rows where every word of the text occurs in a searchable column.
        /// </summary>
        public GridViewBinder SetSearchString(string text)
        {
            // Splits on spaces and tabs, dropping empty pieces, so "  red  car" gives two words;
            // null or blank text turns search off.
            _searchWords = (text ?? string.Empty).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            _view.RefreshData();
            return this;
        }

        private string GetText(GridColumnBinder binder, int listSourceRow)
        {
            var list = DataHelper.GetList(_view.DataSource);
            // Unbound columns, out-of-range rows and a data source without a list give null, which
            // the search skips.
            if (list == null || listSourceRow < 0 || listSourceRow >= list.Count || binder.GridColumn.IsUnbound)
                return null;

            return binder.FormatForSearch(DataHelper.GetValue(list[listSourceRow], binder.GridColumn.FieldName));
        }

        private GridColumnBinder CreateBinder(GridColumn column, GridColumnType type, Type valueType)
        {
            var binder = new GridColumnBinder(this, column, type) { ValueType = valueType };
            // A bool column is a check box, ticked where the view is editable.
            if (type == GridColumnType.Text && (valueType == typeof(bool) || valueType == typeof(bool?)))
            {
                column.ColumnEdit = new RepositoryItemCheckEdit();
                column.OptionsColumn.AllowEdit = true;
                return binder;
            }

            binder.EnsureEdit();
            switch (type)
            {
                case GridColumnType.TextWithHtml:
                case GridColumnType.HtmlString:
                    // HTML kinds draw <image=N> tags from the UiGlobals.ImageStore16 collection;
                    // their edit setting is left as it was.
                    binder.AllowHtmlDraw(UiGlobals.ImageStore16.ImageCollection);
                    break;
                case GridColumnType.Image:
                case GridColumnType.ImageType:
                    // Image columns also get a fixed width and are left out of search.
                    binder.AllowHtmlDraw(UiGlobals.ImageStore16.ImageCollection).SetFixedWidth().Search(false);
                    break;
                case GridColumnType.TextEditor:
                case GridColumnType.Required:
                    column.OptionsColumn.AllowEdit = true;
                    break;
                default:
                    // Text, String, Search and SearchFormatted columns are read-only.
                    column.OptionsColumn.AllowEdit = false;
                    break;
            }

            return binder;
        }

        private void OnCustomRowFilter(object sender, RowFilterEventArgs e)
        {
            var visible = true;
            if (_rowVisibilityByIndex != null)
            {
                // An index predicate is tried first; an object predicate runs only when the row
                // index lies inside the data source list, otherwise the row counts as visible.
                visible = _rowVisibilityByIndex(e.ListSourceRow);
            }
            else if (_rowVisibility != null)
            {
                var list = DataHelper.GetList(_view.DataSource);
                if (list != null && e.ListSourceRow >= 0 && e.ListSourceRow < list.Count)
                    visible = _rowVisibility(list[e.ListSourceRow]);
            }

            // Search is applied only to rows the predicate keeps.
            if (visible && _searchWords.Length > 0)
                visible = MatchesSearchByValues(e.ListSourceRow);

            // When no rule is active and the row is visible, the event is not handled, so the
            // view's own filter decides.
            if (!visible || _rowVisibility != null || _rowVisibilityByIndex != null || _searchWords.Length > 0)
            {
                e.Visible = visible;
                e.Handled = true;
            }
        }

        private bool MatchesSearchByValues(int listSourceRow)
        {
            // Texts are taken only from searchable, visible, bound columns of this binder, and
            // HTML tags are removed before matching.
            var texts = _binders.Where(b => b.IsSearchable && b.GridColumn.Visible && !b.GridColumn.IsUnbound)
                                .Select(b => GetText(b, listSourceRow))
                                .Where(t => !string.IsNullOrEmpty(t))
                                .Select(Html.ToPlainText)
                                .ToList();

            // Each word must occur somewhere in the row, not necessarily in the same column; case
            // is ignored. Example: words "red" and "car" match a row whose texts are "Red Ford"
            // and "Car park".
            return _searchWords.All(w => texts.Any(t => t.IndexOf(w, StringComparison.CurrentCultureIgnoreCase) >= 0));
        }

        private void OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            var binder = _binders.FirstOrDefault(b => ReferenceEquals(b.GridColumn, e.Column));
            if (binder == null)
                return;

            // A null result from Format keeps the grid's own display text.
            var text = binder.Format(e.Value);
            if (text != null)
                e.DisplayText = text;
        }

        private void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            var binder = _binders.FirstOrDefault(b => ReferenceEquals(b.GridColumn, e.Column));
            // Columns without a comparer keep the grid's default sort.
            if (binder?.Comparer == null)
                return;

            var useText = binder.SortMode == DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            // With display-text sorting, the formatted text is compared, falling back to the raw
            // string; otherwise the raw values are compared as strings. HTML is stripped in both
            // cases.
            var x = useText ? binder.Format(e.Value1) ?? Convert.ToString(e.Value1) : Convert.ToString(e.Value1);
            var y = useText ? binder.Format(e.Value2) ?? Convert.ToString(e.Value2) : Convert.ToString(e.Value2);
            e.Result = binder.Comparer.Compare(Html.ToPlainText(x ?? string.Empty), Html.ToPlainText(y ?? string.Empty));
            e.Handled = true;
        }

        internal static string GetPath(LambdaExpression selector)
        {
            var names = new List<string>();
            var expression = selector.Body;
            // Conversions are unwrapped first, such as the boxing Convert node around a value-type
            // member in a Func<T, object> selector.
            while (expression is UnaryExpression unary)
                expression = unary.Operand;

            // Walks from the outer member inward, putting each name in front, so x =>
            // x.Customer.Name gives "Customer.Name". A body that is not member access, such as a
            // method call, gives an empty string.
            while (expression is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                expression = member.Expression;
                while (expression is UnaryExpression inner)
                    expression = inner.Operand;
            }

            return string.Join(".", names);
        }
    }
}
