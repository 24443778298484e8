using System;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.ExternalService
{
    /// <summary>
    /// Lists the events and actions that use an external service, by title and type.
    /// </summary>
    public class ExternalServiceEventsAndActionsPageView : DetailView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        private readonly GridViewBinder _gridViewBinder;

        public ExternalServiceEventsAndActionsPageView()
        {
            Name = "ExternalServiceEventsAndActionsPageView";

            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill };
            _gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = _gridView;
            Controls.Add(_grid);

            _gridView.DefaultUi().SingleSelect().Readonly();
            _gridViewBinder = new GridViewBinder(_gridView);
            _gridViewBinder
                .AddColumn(c => c.NewColumn<ExternalServiceEventsAndActionsItem, string>(Resources.ExternalServiceEventsAndActionsPageView_TitleColumn, 250, x => x.Title))
                .AddColumn(c => c.NewColumn<ExternalServiceEventsAndActionsItem, object>(Resources.ExternalServiceEventsAndActionsPageView_TypeColumn, 200, x => x.Type).FormatWith(Globals.Formatters.EnumDisplayNameFormatter));

            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if the view model is not an ExternalServiceEventsAndActionsPageViewModel.
            var viewModel = (ExternalServiceEventsAndActionsPageViewModel)ViewModel;
            _grid.DataSource = viewModel.Items;
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            _grid.DataSource = null;
        }
    }
}
