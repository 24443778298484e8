using System.Drawing;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows an <see cref="AccessControlConfigurationViewModel"/>: the server's access control
	/// configurations in a grid with a Remove button above it.
	/// </summary>
	public class AccessControlConfigurationView : GarvanexXtraView
	{
		private readonly GarvanexGridControl _grid;
		private readonly GarvanexGridView _gridView;
		private readonly GridViewHandler _gridViewHandler;
		private readonly GarvanexSimpleButton _remove;

		public AccessControlConfigurationView()
		{
			_gridView = new GarvanexGridView { Name = "_gridView" };
			_grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill, MainView = _gridView };
			_grid.ViewCollection.Add(_gridView);
			_gridView.GridControl = _grid;
			_gridView.DefaultUi();
			new GridViewBinder(_gridView)
				.AddColumn(c => c.NewTextColumn<CentralServer.AccessControlConfig, string>(Resources.ResourceView_TitleColumn_Caption, 300, x => x.Title))
				.AddColumn(c => c.NewTextColumn<CentralServer.AccessControlConfig, string>(Resources.AccessControlConfigurationView_DescriptionColumn_Caption, 300, x => x.Description));
			_gridView.SingleSelect().Readonly();
			_gridViewHandler = new GridViewHandler(_gridView);

			_remove = new GarvanexSimpleButton { AutoSize = true, Name = "_remove", Text = Resources.AccessControlConfigurationView_Remove };
			var buttons = new FlowLayoutPanel { Name = "_buttons", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(6) };
			buttons.Controls.Add(_remove);

			Controls.Add(_grid);
			Controls.Add(buttons);
			Name = "AccessControlConfigurationView";
			Size = new Size(520, 320);
			ViewModelType = typeof(AccessControlConfigurationViewModel);
		}

		protected override void BindViewModel()
		{
			var viewModel = (AccessControlConfigurationViewModel)ViewModel;
			_gridViewHandler.DataSource = viewModel.Configurations;
			_grid.DataSource = viewModel.Configurations.Items;
			ControlBindings.AddCommandBinding(_remove, viewModel.RemoveCommand);
		}

		protected override void UnbindViewModel()
		{
			_gridViewHandler.DataSource = null;
			_grid.DataSource = null;
			ControlBindings.Clear();
		}
	}
}
