/*
 * Shows CategorizedItemGridItem rows in a read-only, single-select grid with hidden headers,
 * grouped by category. The constructor adds three columns (the category HTML text, a narrow
 * unbound string column and the item text), makes the category column the grouping level and hooks
 * two grid events. The custom sort puts items with no Category after the categorized ones. Group
 * rows show their value plus the number of ViewModel items in that category, so ViewModel must be
 * set before group rows are drawn.
 */
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Heplers;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Linq;
using Garvanex.Controls.Grids;
using static Garvanex.Controls.UiGlobals;
using Globals = Garvanex.Infrastructure.Globals;

namespace Garvanex.Shell.Views.Common
{
    public class CategorizedItemGridViewBase : GridSelectorViewBase<CategorizedItemGridItem>
    {
        private GridColumnBinder _categoryColumn;

        public CategorizedItemGridViewBase()
        {
            _gridView.DefaultUi();
            _gridView.DefaultGroupUi();
            // Both HTML columns search through the HTML-to-plain-text formatter, so a search
            // matches the visible text rather than the markup.
            GridViewBinder
                .AddColumn(c => c
                    .NewColumn<CategorizedItemGridItem, string>(GridColumnType.Search, string.Empty, 200,
                        x => x.CategoryHtmlText)
                    .AllowHtmlDraw(ImageStore16.ImageCollection)
                    .SearchWith(Globals.Formatters.HtmlToPlainTextFormatter)
                    .CompareWith(Comparers.DefaultStringComparer, ColumnSortMode.Custom))
                .AddColumn(c => c
                    .NewColumn(GridColumnType.SearchFormatted, string.Empty, 32, UnboundColumnType.String)
                    .SetFixedWidth()
                    .Search(false)
                    .CompareWith(Comparers.DefaultStringComparer, ColumnSortMode.Custom))
                .AddColumn(c => c
                    .NewColumn<CategorizedItemGridItem, string>(GridColumnType.SearchFormatted,
                        Garvanex.Shell.Properties.Resources.TitleColumn_Caption, 200,
                        x => x.Text)
                    .AllowHtmlDraw(ImageStore16.ImageCollection)
                    .SearchWith(Globals.Formatters.HtmlToPlainTextFormatter)
                    .CompareWith(Comparers.DefaultStringComparer, ColumnSortMode.DisplayText));
            _gridView
                .ColumnAutoWidth(true)
                .RowAutoHeight(true, 32)
                .SingleSelect()
                .Readonly()
                .SetHtmlImages(ImageStore16.ImageCollection)
                .CapitalizeColumnCaptions();
            _gridView.OptionsView.ShowColumnHeaders = false;
            // GroupIndex 0 makes category the only grouping level.
            GridViewBinder.GetColumn<CategorizedItemGridItem, string>(x => x.CategoryHtmlText).GroupIndex = 0;
            // Custom sort mode makes the grid raise CustomColumnSort for this column, which is
            // what lets the null-category rule below apply.
            GridViewBinder.GetColumn<CategorizedItemGridItem, string>(x => x.CategoryHtmlText).SortMode =
                ColumnSortMode.Custom;
            _gridView.CalculatingGroupRowDisplayText += _gridView_CalculatingGroupRowDisplayText;
            _gridView.DrawGroupLines = true;
            _gridView.RowColoringMode = RowColoringMode.SortedRowsByColumn;
            _gridView.CustomColumnSort += _gridView_CustomColumnSort;
        }

        private void _gridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Other columns, including the two that also use custom sort mode, leave Handled
            // false, so the grid's own comparison decides.
            if (e.Column.FieldName == "CategoryHtmlText")
            {
                var v1 = ((CategorizedItemGridItem)e.RowObject1).Category;
                var v2 = ((CategorizedItemGridItem)e.RowObject2).Category;

                // This handles only the mixed case, where one row has a Category and the other
                // does not. For example, a null v1 against "A" gives 1, so row 1 sorts after row
                // 2. When both are null or both are set, Handled stays false and the grid's
                // default comparison applies.
                if (v1 == null && v2 != null)
                {
                    e.Result = 1;
                    e.Handled = true;
                }
                else if (v1 != null && v2 == null)
                {
                    e.Result = -1;
                    e.Handled = true;
                }
            }
        }

        private void _gridView_CalculatingGroupRowDisplayText(object sender, GroupRowDisplayTextEventArgs e)
        {
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
            var data = (CategorizedItemGridItem)view.GetRow(e.RowHandle);
            // If no row object comes back, the grid keeps its default group text.
            if (data == null) return;

            // The count covers every item in ViewModel.Items, not only the visible rows, and
            // Equals also matches null categories. For example, three items in category X give "X
            // (3)".
            var count = ViewModel.Items.Count(x => Equals(x.Category, data.Category));

            e.Text = $"{view.GetGroupRowValue(e.RowHandle, e.Column)} ({count})";
        }
    }
}
