using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows an <see cref="AuthProvidersViewModel"/>: the providers in a grid (title, kind and
	/// whether they are on) with Enable/Disable and Remove buttons above it.
	/// </summary>
	public class AuthProvidersView : GarvanexXtraView
	{
		private readonly GarvanexGridControl _grid;
		private readonly GarvanexGridView _gridView;
		private readonly GridViewHandler _gridViewHandler;
		private readonly GarvanexSimpleButton _toggleEnabled;
		private readonly GarvanexSimpleButton _remove;

		public AuthProvidersView()
		{
			_gridView = new GarvanexGridView { Name = "_gridView" };
			_grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill, MainView = _gridView };
			_grid.ViewCollection.Add(_gridView);
			_gridView.GridControl = _grid;
			_gridView.DefaultUi();
			new GridViewBinder(_gridView)
				.AddColumn(c => c.NewTextColumn<AuthProviderItem, string>(Resources.ResourceView_TitleColumn_Caption, 300, x => x.Title))
				.AddColumn(c => c.NewColumn<AuthProviderItem, OAuth2AuthProvider.ProviderTypes>(Resources.AuthProvidersView_ProviderTypeColumn_Caption, 150, x => x.ProviderType)
					.FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
				.AddColumn(c => c.NewTextColumn<AuthProviderItem, string>(Resources.AuthProvidersView_EnabledColumn_Caption, 80, x => x.State));
			_gridView.SingleSelect().Readonly();
			_gridViewHandler = new GridViewHandler(_gridView);

			_toggleEnabled = new GarvanexSimpleButton { AutoSize = true, Name = "_toggleEnabled", Text = Resources.AuthProvidersView_EnableDisable };
			_remove = new GarvanexSimpleButton { AutoSize = true, Name = "_remove", Text = Resources.AuthProvidersView_Remove };
			var buttons = new FlowLayoutPanel { Name = "_buttons", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(6) };
			buttons.Controls.Add(_toggleEnabled);
			buttons.Controls.Add(_remove);

			Controls.Add(_grid);
			Controls.Add(buttons);
			Name = "AuthProvidersView";
			Size = new Size(520, 320);
			ViewModelType = typeof(AuthProvidersViewModel);

			_gridView.DoubleClick += GridView_DoubleClick;
		}

		private void GridView_DoubleClick(object sender, EventArgs e)
		{
			var viewModel = (AuthProvidersViewModel)ViewModel;
			if (viewModel != null && viewModel.ToggleEnabledCommand.CanExecute(null))
				viewModel.ToggleEnabledCommand.Execute(null);
		}

		protected override void BindViewModel()
		{
			var viewModel = (AuthProvidersViewModel)ViewModel;
			_gridViewHandler.DataSource = viewModel.Providers;
			_grid.DataSource = viewModel.Providers.Items;
			ControlBindings.AddCommandBinding(_toggleEnabled, viewModel.ToggleEnabledCommand);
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
