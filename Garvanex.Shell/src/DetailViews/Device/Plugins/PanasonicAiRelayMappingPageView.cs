/*
 * Shows a device's channel-to-relay table in a grid that fills the page. The columns are built
 * once in the constructor. The rows come from the view model's Items list, which is attached when
 * a view model is bound and detached when it is unbound. Only the relay number can be typed into;
 * the channel numbers are fixed.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Device.Plugins
{
    /// <summary>
    /// AI relay mapping page of a device: a grid of the channels with the relay number of each,
    /// edited in place.
    /// </summary>
    public class PanasonicAiRelayMappingPageView : DetailView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        /// <summary>
        /// Kept as a field; it defines the two columns, both bound to int properties of the row
        /// type.
        /// </summary>
        private readonly GridViewBinder _gridViewBinder;

        public PanasonicAiRelayMappingPageView()
        {
            Name = "PanasonicAiRelayMappingPageView";

            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill };
            // The view and the control point at each other: the view names its grid control and
            // the control takes the view as its main view.
            _gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = _gridView;
            Controls.Add(_grid);

            _gridView.DefaultUi().SingleSelect();
            _gridViewBinder = new GridViewBinder(_gridView);
            // The channel column is 100 wide and cannot be edited, since AllowEdit is switched off
            // on its GridColumn. The relay column is 150 wide and uses a text editor, so it stays
            // editable.
            _gridViewBinder
                .AddColumn(c => c.NewColumn<PanasonicAiRelayMappingRow, int>(Resources.PanasonicAiRelayMappingPageView_ChannelColumn, 100, x => x.ChannelNumber)
                    .Do(x => x.GridColumn.OptionsColumn.AllowEdit = false))
                .AddColumn(c => c.NewColumn<PanasonicAiRelayMappingRow, int>(GridColumnType.TextEditor, Resources.PanasonicAiRelayMappingPageView_RelayColumn, 150, x => x.RelayNumber));

            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if the view model is not a PanasonicAiRelayMappingPageViewModel.
            var viewModel = (PanasonicAiRelayMappingPageViewModel)ViewModel;
            // The grid reads its rows straight from Items; this view keeps no list of its own.
            _grid.DataSource = viewModel.Items;
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            // Dropping the data source on unbinding stops the grid from holding or showing the
            // previous view model's rows.
            _grid.DataSource = null;
        }
    }
}
