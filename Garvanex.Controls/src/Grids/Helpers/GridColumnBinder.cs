using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using Garvanex.Controls.Editors.GlyphSkinnedTextEdit;

namespace Garvanex.Controls.Grids.Helpers
{
    /// <summary>
    /// Settings of one grid column made by a <see cref="GridViewBinder"/> (fluent).
    /// </summary>
    public class GridColumnBinder
    {
        private readonly GridViewBinder _owner;
        private IFormatProvider _formatter;
        private string _format;
        private bool _isAllowed = true;
        private readonly List<Action<GridColumnBinder>> _visibleConfigurations = new List<Action<GridColumnBinder>>();

        internal GridColumnBinder(GridViewBinder owner, GridColumn column, GridColumnType type)
        {
            _owner = owner;
            GridColumn = column;
            ColumnType = type;
            IsSearchable = true;
        }

        public GridColumn GridColumn { get; }

        public GridColumnType ColumnType { get; }

        /// <summary>
        /// Type of the column values, when known.
        /// </summary>
        public Type ValueType { get; internal set; }

        public bool IsSearchable { get; private set; }

        /// <summary>
        /// False hides the column for good (for example a feature the session does not have).
        /// </summary>
        public bool IsAllowed => _isAllowed;

        internal IComparer<string> Comparer { get; private set; }

        internal ColumnSortMode SortMode { get; private set; }

        /// <summary>
        /// Shows the values as the formatter formats them.
        /// </summary>
        public GridColumnBinder FormatWith(IFormatProvider formatter, string format = null)
        {
            _formatter = formatter;
            _format = format;
            return this;
        }

        /// <summary>
        /// Aligns the column's values, and its caption too when <paramref name="header"/> is set.
        /// </summary>
        public GridColumnBinder AlignText(HorzAlignment alignment, bool header = false)
        {
            GridColumn.AppearanceCell.Options.UseTextOptions = true;
            GridColumn.AppearanceCell.TextOptions.HAlignment = alignment;
            if (header)
            {
                GridColumn.AppearanceHeader.Options.UseTextOptions = true;
                GridColumn.AppearanceHeader.TextOptions.HAlignment = alignment;
            }
            return this;
        }

        /// <summary>
        /// Shows the values as their plain text (no formatter).
        /// </summary>
        public GridColumnBinder FormatAsText()
        {
            _formatter = null;
            _format = null;
            return this;
        }

        /// <summary>
        /// Draws the text as HTML, with &lt;image=N&gt; tags taken from images.
        /// </summary>
        public GridColumnBinder AllowHtmlDraw(ImageCollection images = null)
        {
            var edit = EnsureEdit();
            edit.AllowHtmlDraw = DefaultBoolean.True;
            if (images != null)
                edit.HtmlImages = images;
            return this;
        }

        public GridColumnBinder SetHtmlImages(ImageCollection images)
        {
            EnsureEdit().HtmlImages = images;
            return this;
        }

        /// <summary>
        /// The user cannot resize the column.
        /// </summary>
        public GridColumnBinder SetFixedWidth()
        {
            GridColumn.OptionsColumn.FixedWidth = true;
            GridColumn.OptionsColumn.AllowSize = false;
            return this;
        }

        /// <summary>
        /// Whether the search text is looked for in this column.
        /// </summary>
        public GridColumnBinder Search(bool searchable)
        {
            IsSearchable = searchable;
            return this;
        }

        /// <summary>
        /// Whether the user can sort the grid by this column.
        /// </summary>
        public GridColumnBinder Sort(bool sortable)
        {
            GridColumn.OptionsColumn.AllowSort = sortable ? DefaultBoolean.True : DefaultBoolean.False;
            return this;
        }

        /// <summary>
        /// Searches the column's values as this formatter turns them into text.
        /// </summary>
        public GridColumnBinder SearchWith(IFormatProvider formatter)
        {
            SearchFormatter = formatter;
            IsSearchable = true;
            return this;
        }

        internal IFormatProvider SearchFormatter { get; private set; }

        /// <summary>
        /// The text searched for a value: as the search formatter (or else the display formatter) gives it.
        /// </summary>
        public string FormatForSearch(object value)
        {
            if (SearchFormatter == null)
                return Format(value) ?? Convert.ToString(value);

            var custom = SearchFormatter.GetFormat(typeof(ICustomFormatter)) as ICustomFormatter;
            return custom != null ? custom.Format(null, value, SearchFormatter) : string.Format(SearchFormatter, "{0}", value);
        }

        /// <summary>
        /// Sorts the column by comparing values (or display texts) with comparer.
        /// </summary>
        public GridColumnBinder CompareWith(IComparer<string> comparer, ColumnSortMode sortMode)
        {
            Comparer = comparer;
            SortMode = sortMode;
            GridColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            return this;
        }

        public GridColumnBinder SetAllowed(bool allowed)
        {
            _isAllowed = allowed;
            GridColumn.Visible = allowed;
            GridColumn.OptionsColumn.ShowCaption = allowed;
            return this;
        }

        public GridColumnBinder Do(Action<GridColumnBinder> action)
        {
            action(this);
            return this;
        }

        /// <summary>
        /// Settings applied once the column is placed in the grid (after the binder has shown it), for example to keep
        /// a bound column hidden.
        /// </summary>
        public GridColumnBinder AddVisibleConfiguration(Action<GridColumnBinder> configure)
        {
            _visibleConfigurations.Add(configure);
            if (GridColumn.View != null)
                configure(this);
            return this;
        }

        internal void ApplyVisibleConfigurations()
        {
            foreach (var configure in _visibleConfigurations)
                configure(this);
        }

        public GridColumnBinder GetGridColumn(out GridColumn column)
        {
            column = GridColumn;
            return this;
        }

        /// <summary>
        /// The text shown for a value; null when the column has no formatter.
        /// </summary>
        internal string Format(object value)
        {
            if (_formatter == null)
                return null;

            var custom = _formatter.GetFormat(typeof(ICustomFormatter)) as ICustomFormatter;
            return custom != null ? custom.Format(_format, value, _formatter) : string.Format(_formatter, "{0}", value);
        }

        internal RepositoryItemGlyphSkinnedTextEdit EnsureEdit()
        {
            if (!(GridColumn.ColumnEdit is RepositoryItemGlyphSkinnedTextEdit edit))
            {
                edit = new RepositoryItemGlyphSkinnedTextEdit();
                GridColumn.ColumnEdit = edit;
            }

            return edit;
        }
    }
}
