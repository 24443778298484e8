using System;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher
{
    /// <summary>
    /// The table of the Gallagher actions page (its view model is the page's): title and id of each
    /// action; the current row is the table's current action.
    /// </summary>
    public class ActionsTableView : GarvanexXtraView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        private readonly GridViewHandler _gridViewHandler;

        public ActionsTableView()
        {
            _gridView = new GarvanexGridView { Name = "_gridView" };
            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill, MainView = _gridView };
            _grid.ViewCollection.Add(_gridView);
            _gridView.GridControl = _grid;
            _gridView.DefaultUi();
            new GridViewBinder(_gridView)
                .AddColumn(c => c.NewTextColumn<ActionGridItem, string>(Resources.TitleColumn_Caption, 300, x => x.Title))
                .AddColumn(c => c.NewTextColumn<ActionGridItem, string>(Resources.Table_Column_Code, 200, x => x.Id));
            _gridView.SingleSelect().Readonly();
            _gridViewHandler = new GridViewHandler(_gridView);
            Controls.Add(_grid);
            Name = "ActionsTableView";
            ViewModelBinding += ActionsTableView_ViewModelBinding;
            ViewModelUnbinding += ActionsTableView_ViewModelUnbinding;
        }

        private ActionsTable Table => (ViewModel as ActionsPageViewModel)?.Table;

        public void Search(string criteria)
        {
            Table?.Search(criteria);
        }

        private void ActionsTableView_ViewModelBinding(object sender, EventArgs e)
        {
            _gridViewHandler.DataSource = Table;
            _grid.DataSource = Table?.ItemsSource;
        }

        private void ActionsTableView_ViewModelUnbinding(object sender, EventArgs e)
        {
            _gridViewHandler.DataSource = null;
            _grid.DataSource = null;
        }
    }
}
