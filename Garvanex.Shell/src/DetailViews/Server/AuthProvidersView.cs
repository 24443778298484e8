using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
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
	public class AuthProvidersView : CommandGridView
	{
		private readonly GarvanexSimpleButton _toggleEnabled;
		private readonly GarvanexSimpleButton _remove;

		public AuthProvidersView()
			: base(b => b
				.AddColumn(c => c.NewTextColumn<AuthProviderItem, string>(Resources.ResourceView_TitleColumn_Caption, 300, x => x.Title))
				.AddColumn(c => c.NewColumn<AuthProviderItem, OAuth2AuthProvider.ProviderTypes>(Resources.AuthProvidersView_ProviderTypeColumn_Caption, 150, x => x.ProviderType)
					.FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
				.AddColumn(c => c.NewTextColumn<AuthProviderItem, string>(Resources.AuthProvidersView_EnabledColumn_Caption, 80, x => x.State)))
		{
			_toggleEnabled = AddButton("_toggleEnabled", Resources.AuthProvidersView_EnableDisable);
			_remove = AddButton("_remove", Resources.AuthProvidersView_Remove);
			Name = "AuthProvidersView";
			ViewModelType = typeof(AuthProvidersViewModel);
		}

		protected override ICommand DoubleClickCommand => ((AuthProvidersViewModel)ViewModel).ToggleEnabledCommand;

		protected override void BindViewModel()
		{
			var viewModel = (AuthProvidersViewModel)ViewModel;
			_gridViewHandler.DataSource = viewModel.Providers;
			_grid.DataSource = viewModel.Providers.Items;
			ControlBindings.AddCommandBinding(_toggleEnabled, viewModel.ToggleEnabledCommand);
			ControlBindings.AddCommandBinding(_remove, viewModel.RemoveCommand);
		}
	}

	/// <summary>
	/// A read-only, single-select grid filling the view; unbinding empties the grid and clears the
	/// bindings.
	/// </summary>
	public abstract class ReadOnlyGridView : GarvanexXtraView
	{
		protected readonly GarvanexGridControl _grid;
		protected readonly GarvanexGridView _gridView;
		protected readonly GridViewHandler _gridViewHandler;

		protected ReadOnlyGridView(Action<GridViewBinder> addColumns)
		{
			_gridView = new GarvanexGridView { Name = "_gridView" };
			_grid = new GarvanexGridControl { Name = "_grid", Dock = DockStyle.Fill, MainView = _gridView };
			_grid.ViewCollection.Add(_gridView);
			_gridView.GridControl = _grid;
			_gridView.DefaultUi();
			addColumns(new GridViewBinder(_gridView));
			_gridView.SingleSelect().Readonly();
			_gridViewHandler = new GridViewHandler(_gridView);
			Controls.Add(_grid);
		}

		protected override void UnbindViewModel()
		{
			_gridViewHandler.DataSource = null;
			_grid.DataSource = null;
			ControlBindings.Clear();
		}
	}

	/// <summary>
	/// A read-only grid with a row of command buttons above it; a double click on a row runs
	/// <see cref="DoubleClickCommand"/>.
	/// </summary>
	public abstract class CommandGridView : ReadOnlyGridView
	{
		private readonly FlowLayoutPanel _buttons;

		protected CommandGridView(Action<GridViewBinder> addColumns)
			: base(addColumns)
		{
			_buttons = new FlowLayoutPanel { Name = "_buttons", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(6) };

			Controls.Add(_buttons);
			Size = new Size(520, 320);

			_gridView.DoubleClick += GridView_DoubleClick;
		}

		/// <summary>
		/// The command of the bound view model that a double click on a row runs; none by default.
		/// </summary>
		protected virtual ICommand DoubleClickCommand => null;

		protected GarvanexSimpleButton AddButton(string name, string text)
		{
			var button = new GarvanexSimpleButton { AutoSize = true, Name = name, Text = text };
			_buttons.Controls.Add(button);
			return button;
		}

		private void GridView_DoubleClick(object sender, EventArgs e)
		{
			if (ViewModel != null && DoubleClickCommand?.CanExecute(null) == true)
				DoubleClickCommand.Execute(null);
		}
	}
}
