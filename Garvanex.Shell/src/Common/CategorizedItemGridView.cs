/*
 * Read-only, single-select grid of CategorizedItemGridItem rows with hidden headers, grouped by
 * each item's category HTML text. The constructor defines three columns and makes the category
 * column the group column. It then attaches two handlers. A custom sort places rows with a null
 * category after those that have one. A group-caption handler appends how many view-model items
 * share the group's category.
 */
#region using directives

using System;
using System.Linq;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Garvanex.Shell.Properties;
using Garvanex.Views.Grids;

#endregion

namespace Garvanex.Shell.Views.Common
{	
    public class CategorizedItemGridView : GridSelectorViewBase<CategorizedItemGridItem>
	{
		#region  Constructors

		public CategorizedItemGridView()
		{
		    _gridView.DefaultUi();
		    _gridView.DefaultGroupUi();

		    // The category column is drawn as HTML and searched as plain text. Its Custom sort
		    // mode lets the CustomColumnSort handler below decide the order of null categories.
		    GridViewBinder.AddColumn(c =>
				c.NewColumn<CategorizedItemGridItem, string>(GridColumnType.TextWithHtml, string.Empty, 200, x => x.CategoryHtmlText)
				    .AllowHtmlDraw(Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection)
					.SearchWith(Globals.Formatters.HtmlToPlainTextFormatter)
					.CompareWith(Garvanex.Controls.UiGlobals.Comparers.DefaultStringComparer, ColumnSortMode.Custom));

            // An unbound text column fixed at width 32 and excluded from search; it is not tied to
            // any item property.
            GridViewBinder.AddColumn(c =>
               c.NewColumn(GridColumnType.Text, string.Empty, 32, UnboundColumnType.String)
                   .SetFixedWidth()
                   .Search(false)
                   .CompareWith(Garvanex.Controls.UiGlobals.Comparers.DefaultStringComparer, ColumnSortMode.Custom));

            // The title column sorts by display text, so unlike the category column it does not go
            // through the custom sort handler.
            GridViewBinder.AddColumn(c =>
				c.NewColumn<CategorizedItemGridItem, string>(GridColumnType.Text, Garvanex.Shell.Properties.Resources.TitleColumn_Caption, 200, x => x.Text)
							.AllowHtmlDraw(Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection)
                    .SearchWith(Globals.Formatters.HtmlToPlainTextFormatter)
							.CompareWith(Garvanex.Controls.UiGlobals.Comparers.DefaultStringComparer, ColumnSortMode.DisplayText));

		    _gridView.ColumnAutoWidth(true).RowAutoHeight(true, 32)
						.SingleSelect()
						.Readonly()
						.SetHtmlImages(Garvanex.Controls.UiGlobals.ImageStore16.ImageCollection)
						.CapitalizeColumnCaptions();

		    _gridView.OptionsView.ShowColumnHeaders = false;

		    // Group index 0 turns each distinct CategoryHtmlText into a group row.
		    GridViewBinder.GetColumn<CategorizedItemGridItem, string>(x => x.CategoryHtmlText).GroupIndex = 0;
            GridViewBinder.GetColumn<CategorizedItemGridItem, string>(x => x.CategoryHtmlText).SortMode = ColumnSortMode.Custom;
            _gridView.CalculatingGroupRowDisplayText += _gridView_CalculatingGroupRowDisplayText;
            
            _gridView.DrawGroupLines = true;
            _gridView.RowColoringMode = RowColoringMode.Color;

            _gridView.CustomColumnSort += _gridView_CustomColumnSort;
		}

        private void _gridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // The field is matched by a string literal, so renaming CategoryHtmlText on the item
            // would silently skip this ordering.
            if (e.Column.FieldName == "CategoryHtmlText")
            {
                // -1. rowObject1 is shown before rowObject2
                // 0. rowObject1 is equal to rowObject2
                // 1. rowObject1 is shown after rowObject2

                object category1 = ((CategorizedItemGridItem)e.RowObject1).Category;
                object category2 = ((CategorizedItemGridItem)e.RowObject2).Category;
                
                // Only a null/non-null pair is decided here. When both or neither are null,
                // Handled stays false and the column's string comparer orders the rows. For
                // example, a row with category A sorts before a row with a null category.
                if (category1 == null && category2 != null)
                {
                    e.Result = 1;
                    e.Handled = true;
                }
                else if(category1 != null && category2 == null)
                {
                    e.Result = -1;
                    e.Handled = true;
                }
            }
        }

        void _gridView_CalculatingGroupRowDisplayText(object sender, GroupRowDisplayTextEventArgs e)
        {
            GridView view = (GridView)sender;
            // The cast requires the ViewModel to be a GridSelectorViewModelBase of this item type;
            // any other type throws InvalidCastException.
            GridSelectorViewModelBase<CategorizedItemGridItem> gridViewModel = (GridSelectorViewModelBase<CategorizedItemGridItem>)ViewModel;
            CategorizedItemGridItem category = (CategorizedItemGridItem)view.GetRow(e.RowHandle);

            // If no row is returned for the handle, the default group caption is left unchanged.
            if (category != null)
            {
                // The count is taken over the view model's Items, not over the grid's rows. For
                // example, three items in category Tools give the caption "Tools (3)".
                int childCount = gridViewModel.Items.Count(x => Equals(x.Category, category.Category));
                e.Text = $"{view.GetGroupRowValue(e.RowHandle, e.Column)} ({childCount})";
            }
        }
        #endregion
    }
}
