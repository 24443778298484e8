using System;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews
{
    /// <summary>
    /// A detail page that lists its view model's items in a read-only, single-select grid; the grid
    /// follows the list as the model rebuilds it in place.
    /// </summary>
    public abstract class ListDetailPageView<TViewModel> : DetailView
    {
        private readonly GarvanexGridControl _grid;
        private readonly Func<TViewModel, object> _items;

        protected ListDetailPageView(string name, Action<GridViewBinder> addColumns, Func<TViewModel, object> items)
        {
            Name = name;
            _items = items;

            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill };
            var gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = gridView;
            Controls.Add(_grid);

            gridView.DefaultUi().SingleSelect().Readonly();
            addColumns(new GridViewBinder(gridView));

            // Throws InvalidCastException if the view model is not a TViewModel.
            ViewModelBinding += (sender, e) => _grid.DataSource = _items((TViewModel)ViewModel);
            ViewModelUnbinding += (sender, e) => _grid.DataSource = null;
        }
    }
}
