using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows an <see cref="ExternalDatabasesViewModel"/>: the databases in a grid (title and
	/// kind) with Add, Edit and Remove buttons above it.
	/// </summary>
	public class ExternalDatabasesView : GarvanexXtraView
	{
		private readonly GarvanexGridControl _grid;
		private readonly GarvanexGridView _gridView;
		private readonly GridViewHandler _gridViewHandler;
		private readonly GarvanexSimpleButton _add;
		private readonly GarvanexSimpleButton _edit;
		private readonly GarvanexSimpleButton _remove;

		public ExternalDatabasesView()
		{
			_gridView = new GarvanexGridView { Name = "_gridView" };
			_grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill, MainView = _gridView };
			_grid.ViewCollection.Add(_gridView);
			_gridView.GridControl = _grid;
			_gridView.DefaultUi();
			new GridViewBinder(_gridView)
				.AddColumn(c => c.NewTextColumn<ExternalDatabaseItem, string>(Resources.ResourceView_TitleColumn_Caption, 300, x => x.Title))
				.AddColumn(c => c.NewColumn<ExternalDatabaseItem, DatabaseType>(Resources.ExternalDatabasesView_DatabaseTypeColumn_Caption, 150, x => x.DatabaseType)
					.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
			_gridView.SingleSelect().Readonly();
			_gridViewHandler = new GridViewHandler(_gridView);

			_add = new GarvanexSimpleButton { AutoSize = true, Name = "_add", Text = Resources.ExternalDatabasesView_Add };
			_edit = new GarvanexSimpleButton { AutoSize = true, Name = "_edit", Text = Resources.ExternalDatabasesView_Edit };
			_remove = new GarvanexSimpleButton { AutoSize = true, Name = "_remove", Text = Resources.ExternalDatabasesView_Remove };
			var buttons = new FlowLayoutPanel { Name = "_buttons", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(6) };
			buttons.Controls.Add(_add);
			buttons.Controls.Add(_edit);
			buttons.Controls.Add(_remove);

			Controls.Add(_grid);
			Controls.Add(buttons);
			Name = "ExternalDatabasesView";
			Size = new Size(520, 320);
			ViewModelType = typeof(ExternalDatabasesViewModel);

			_gridView.DoubleClick += GridView_DoubleClick;
		}

		private void GridView_DoubleClick(object sender, EventArgs e)
		{
			var viewModel = (ExternalDatabasesViewModel)ViewModel;
			if (viewModel != null && viewModel.EditCommand.CanExecute(null))
				viewModel.EditCommand.Execute(null);
		}

		protected override void BindViewModel()
		{
			var viewModel = (ExternalDatabasesViewModel)ViewModel;
			_gridViewHandler.DataSource = viewModel.Databases;
			_grid.DataSource = viewModel.Databases.Items;
			ControlBindings.AddCommandBinding(_add, viewModel.AddCommand);
			ControlBindings.AddCommandBinding(_edit, viewModel.EditCommand);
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
