/*
 * Grid selector dialog for ExternalDatabase items, with columns appended after the base class's
 * filler column. The title column sorts by its displayed text using the shared default string
 * comparer. Rows of disabled databases are drawn in the disabled text colour.
 */
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.Grids;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Data;
using Garvanex.Shell.Properties;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Garvanex.Shell.Views.Common
{
    public class ExternalDatabaseSelectorView : CommandGridSelectorView<ExternalDatabase>
    {
        public ExternalDatabaseSelectorView()
        {
            GridViewBinder
                .AddColumn(_imageColumn)
                .AddColumn(c => c.NewTextColumn<ExternalDatabase, string>(Resources.ResourceView_TitleColumn_Caption, 200, x => x.Title).CompareWith(UiGlobals.Comparers.DefaultStringComparer, ColumnSortMode.DisplayText))
                .AddColumn(_idColumn);
            
            _gridView.RowStyle += _gridView_RowStyle;
        }

        private void _gridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            var item = (ExternalDatabase)_gridView.GetRow(e.RowHandle);
            if (item == null) return;

            if (!item.IsEnabled)
            {
                // A disabled item is greyed unless it is an ICsObjectSurrogate whose IsDefault is
                // true; items not implementing the interface give null here and are greyed.
                if ((item as ICsObjectSurrogate)?.IsDefault != true)
                {
                    e.Appearance.ForeColor = UiGlobals.DisabledTextColor;
                    // Gives this colour priority over the grid's other row appearance, such as
                    // selection.
                    e.HighPriority = true;
                }
            }
        }
    }
}
