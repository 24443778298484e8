using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraGrid.Columns;
using Garvanex.Controls.Grids.CustomGrid;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    /// Writes what a grid shows (its visible columns and rows, as display text) to a CSV file: the answer
    /// of the table views to <see cref="ExportToCsvEventArgs"/>.
    /// </summary>
    public static class GridCsvExport
    {
        public static void Write(GarvanexGridView gridView, string path)
        {
            var columns = gridView.Columns.Cast<GridColumn>().Where(x => x.Visible).OrderBy(x => x.VisibleIndex).ToList();
            var csv = new StringBuilder();
            csv.AppendLine(string.Join(",", columns.Select(x => Quote(x.Caption))));
            for (var row = 0; row < gridView.DataRowCount; row++)
            {
                csv.AppendLine(string.Join(",", columns.Select(x => Quote(Globals.Formatters.HtmlToPlainTextFormatter.Format(null, gridView.GetRowCellDisplayText(row, x), null)))));
            }

            File.WriteAllText(path, csv.ToString(), Encoding.UTF8);
        }

        private static string Quote(string text) => "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\"";
    }
}
