using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Garvanex.Tests.DevExpress
{
    public class GridViewTests
    {
        public class Row
        {
            public string Name { get; set; }
            public string Category { get; set; }
            public int Size { get; set; }
        }

        static BindingList<Row> Rows() => new BindingList<Row>
        {
            new Row { Name = "b", Category = "x", Size = 2 },
            new Row { Name = "a", Category = null, Size = 3 },
            new Row { Name = "c", Category = "x", Size = 1 },
        };

        [Fact]
        public void SortsGroupsAndLetsCustomSortPutNullCategoriesLast()
        {
            var rows = Rows();
            using (var grid = new GridControl())
            {
                var view = new GridView(grid);
                var name = view.Columns.AddVisible("Name");
                var category = view.Columns.AddVisible("Category");
                grid.DataSource = rows;

                name.SortOrder = ColumnSortOrder.Descending;
                Assert.Equal(new[] { "c", "b", "a" }, new[] { 0, 1, 2 }.Select(h => ((Row)view.GetRow(h)).Name));

                // Without the handler a null category sorts first; the handler moves its group after "x".
                view.CustomColumnSort += (s, e) =>
                {
                    if (e.Value1 == null && e.Value2 != null) { e.Result = 1; e.Handled = true; }
                    else if (e.Value1 != null && e.Value2 == null) { e.Result = -1; e.Handled = true; }
                };
                category.SortMode = ColumnSortMode.Custom;
                category.GroupIndex = 0;

                Assert.Equal(5, view.RowCount);
                Assert.Equal("x", view.GetGroupRowValue(-1, category));
                Assert.Same(rows[2], view.GetRow(-1));
                Assert.Null(view.GetGroupRowValue(-2, category));
                Assert.Same(rows[1], view.GetRow(-2));
                Assert.Equal(new[] { "c", "b", "a" }, new[] { 0, 1, 2 }.Select(h => ((Row)view.GetRow(h)).Name));
            }
        }

        [Fact]
        public void EditingACellWritesTheRowAndAnUnboundColumnThroughItsHandler()
        {
            var rows = Rows();
            var extra = new System.Collections.Generic.Dictionary<Row, object>();
            using (var grid = new GridControl())
            {
                var view = new GridView(grid);
                view.Columns.AddVisible("Name");
                view.Columns.AddVisible("Size");
                var note = view.Columns.AddVisible("Note");
                note.UnboundType = UnboundColumnType.String;
                view.CustomUnboundColumnData += (s, e) =>
                {
                    if (e.IsGetData) e.Value = extra.TryGetValue((Row)e.Row, out var v) ? v : "-";
                    else extra[(Row)e.Row] = e.Value;
                };
                int changes = 0;
                view.CellValueChanged += (s, e) => changes++;
                grid.DataSource = rows;

                var cells = (DataGridView)grid.Controls[0];
                Assert.Equal("-", cells.Rows[0].Cells[2].Value);
                cells.Rows[0].Cells[1].Value = "7";
                cells.Rows[1].Cells[2].Value = "checked";

                Assert.Equal(7, rows[0].Size);
                Assert.Equal("checked", extra[rows[1]]);
                Assert.Equal("checked", cells.Rows[1].Cells[2].Value);
                Assert.Equal(2, changes);

                // A text that is no number leaves the row as it was.
                cells.Rows[0].Cells[1].Value = "seven";
                Assert.Equal(7, rows[0].Size);
            }
        }
    }
}
