using System;
using System.Windows.Forms;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Views;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Events page of a channel: its message handlers by name, kind and state.
    /// </summary>
    public class EventsDetailView : DetailView
    {
        private readonly GarvanexGridControl _grid;
        private readonly GarvanexGridView _gridView;
        private readonly GridViewBinder _gridViewBinder;

        public EventsDetailView()
        {
            Name = "EventsDetailView";

            _grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill };
            _gridView = new GarvanexGridView { Name = "_gridView", GridControl = _grid };
            _grid.MainView = _gridView;
            Controls.Add(_grid);

            _gridView.DefaultUi().SingleSelect().Readonly();
            _gridViewBinder = new GridViewBinder(_gridView);
            _gridViewBinder
                .AddColumn(c => c.NewColumn<MessageHandler, string>(Resources.EventsDetailView_NameColumn, 250, x => x.Name))
                .AddColumn(c => c.NewColumn<MessageHandler, MessageHandlerType>(Resources.EventsDetailView_TypeColumn, 150, x => x.Type).FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
                .AddColumn(c => c.NewColumn<MessageHandler, bool>(Resources.EventsDetailView_EnabledColumn, 80, x => x.IsEnabled));

            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if the view model is not an EventsDetailViewModel.
            var viewModel = (EventsDetailViewModel)ViewModel;
            _grid.DataSource = viewModel.Items;
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            _grid.DataSource = null;
        }
    }
}
