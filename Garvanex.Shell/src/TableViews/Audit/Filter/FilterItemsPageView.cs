/*
 * Shows a checkable items page as a grid of FilterItem rows, with a check column 40 wide and a
 * title column 300 wide. The grid's data source is the model's Items on binding and null on
 * unbinding. As a result, the grid never keeps showing or editing a list from a model it is no
 * longer bound to.
 */
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Audit.Filter
{
    /// <summary>
    /// Page view of a <see cref="FilterItemsPageViewModel"/>: its items with a check box each.
    /// </summary>
    public class FilterItemsPageView : GarvanexXtraView
    {
        private readonly GarvanexGridControl _grid;

        public FilterItemsPageView()
        {
            _grid = new GarvanexGridControl { Dock = DockStyle.Fill, Name = "_grid" };
            var gridView = new GarvanexGridView { GridControl = _grid };
            _grid.MainView = gridView;
            Controls.Add(_grid);
            // The binder adds the columns to the grid view in this order, check first, then title.
            new GridViewBinder(gridView)
                .AddColumn(c => c.NewColumn(Resources.FilterItemsPageView_CheckedColumn, 40, (FilterItem x) => x.IsChecked))
                .AddColumn(c => c.NewColumn(Resources.FilterItemsPageView_TitleColumn, 300, (FilterItem x) => x.Title));

            ViewModelBinding += (s, e) => _grid.DataSource = ((FilterItemsPageViewModel)ViewModel).Items;
            ViewModelUnbinding += (s, e) => _grid.DataSource = null;
        }
    }
}
