using System;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    /// <summary>
    /// Channels page of the device dialog: the device's channels (or, for a new device, the
    /// channels it will be created with) by number, title and state.
    /// </summary>
    public class DeviceChannelsPageView : DetailView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        private readonly GridViewBinder _gridViewBinder;

        public DeviceChannelsPageView()
        {
            Name = "DeviceChannelsPageView";

            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill };
            _gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = _gridView;
            Controls.Add(_grid);

            _gridView.DefaultUi().SingleSelect().Readonly();
            _gridViewBinder = new GridViewBinder(_gridView);
            _gridViewBinder
                .AddColumn(c => c.NewColumn<DeviceChannelsListItem, int>(Resources.DeviceChannelsPageView_NumberColumn, 60, x => x.Number))
                .AddColumn(c => c.NewColumn<DeviceChannelsListItem, string>(Resources.DeviceChannelsPageView_TitleColumn, 250, x => x.Title))
                .AddColumn(c => c.NewColumn<DeviceChannelsListItem, bool>(Resources.DeviceChannelsPageView_EnabledColumn, 80, x => x.Enabled));

            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if the view model is not a DeviceChannelsPageViewModel.
            var viewModel = (DeviceChannelsPageViewModel)ViewModel;
            // The list is rebuilt in place when the model changes, so the grid follows it.
            _grid.DataSource = viewModel.Items;
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            _grid.DataSource = null;
        }
    }
}
