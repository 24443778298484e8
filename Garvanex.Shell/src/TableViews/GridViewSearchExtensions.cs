using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using Garvanex.Controls.Grids.CustomGrid;

namespace Garvanex.Shell.Views
{
    public static class GridViewSearchExtensions
    {
        /// <summary>
        /// Lets a table search the values the grid's shown, bound columns take from each row of its data
        /// source (rows by their index there).
        /// </summary>
        public static void FillSearchableEventArgs(this GarvanexGridView gridView, SearchableEventArgs e)
        {
            var columns = gridView.Columns.Cast<GridColumn>().Where(x => x.Visible && !x.IsUnbound && !string.IsNullOrEmpty(x.FieldName)).ToArray();
            var rows = gridView.GridControl?.DataSource as IList ?? new object[0];
            e.RowReader = new SearchableRowReader(
                columns.Select(x => x.FieldName).ToArray(),
                (row, column) => Convert.ToString(TypeDescriptor.GetProperties(rows[row]).Find(columns[column].FieldName, false)?.GetValue(rows[row])));
        }
    }
}
