using System;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync.Grids
{
    /// <summary>
    /// Shows an <see cref="AccessControlItemsGridViewModel"/>: title and kind of each item.
    /// </summary>
    public class AccessControlItemsGridView : GarvanexXtraView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        private readonly GridViewHandler _gridViewHandler;

        public AccessControlItemsGridView()
        {
            _gridView = new GarvanexGridView { Name = "_gridView" };
            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill, MainView = _gridView };
            _grid.ViewCollection.Add(_gridView);
            _gridView.GridControl = _grid;
            _gridView.DefaultUi();
            new GridViewBinder(_gridView)
                .AddColumn(c => c.NewTextColumn<AccessControlItemGridItem, string>(Resources.TitleColumn_Caption, 300, x => x.Title))
                .AddColumn(c => c.NewTextColumn<AccessControlItemGridItem, string>(Resources.Column_Type, 200, x => x.Kind));
            _gridView.SingleSelect().Readonly();
            _gridViewHandler = new GridViewHandler(_gridView);
            Controls.Add(_grid);
            Name = "AccessControlItemsGridView";
            ViewModelType = typeof(AccessControlItemsGridViewModel);
        }

        protected override void BindViewModel()
        {
            var viewModel = (AccessControlItemsGridViewModel)ViewModel;
            _gridViewHandler.DataSource = viewModel;
            _grid.DataSource = viewModel.ItemsSource;
        }

        protected override void UnbindViewModel()
        {
            _gridViewHandler.DataSource = null;
            _grid.DataSource = null;
        }
    }
}
