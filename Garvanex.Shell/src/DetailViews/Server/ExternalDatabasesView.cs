/*
 * Shows the external databases as a grid with title and kind columns and three buttons, all
 * supplied through the CommandGridView base. The columns are declared by the builder passed to the
 * base constructor. BindViewModel hands the grid the view model's list and ties the buttons to its
 * commands, and a double-click on a row runs the same command as Edit.
 */
using System.Windows.Input;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows an <see cref="ExternalDatabasesViewModel"/>: the databases in a grid (title and
	/// kind) with Add, Edit and Remove buttons above it.
	/// </summary>
	public class ExternalDatabasesView : CommandGridView
	{
		private readonly GarvanexSimpleButton _add;
		private readonly GarvanexSimpleButton _edit;
		private readonly GarvanexSimpleButton _remove;

		/// <summary>
		/// The title column is 300 wide and reads ExternalDatabaseItem.Title. The type column is
		/// 150 wide and formats the enum by its display name.
		/// </summary>
		public ExternalDatabasesView()
			: base(b => b
				.AddColumn(c => c.NewTextColumn<ExternalDatabaseItem, string>(Resources.ResourceView_TitleColumn_Caption, 300, x => x.Title))
				.AddColumn(c => c.NewColumn<ExternalDatabaseItem, DatabaseType>(Resources.ExternalDatabasesView_DatabaseTypeColumn_Caption, 150, x => x.DatabaseType)
					.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)))
		{
			// The order of the AddButton calls sets the button order: Add, Edit, Remove.
			_add = AddButton("_add", Resources.ExternalDatabasesView_Add);
			_edit = AddButton("_edit", Resources.ExternalDatabasesView_Edit);
			_remove = AddButton("_remove", Resources.ExternalDatabasesView_Remove);
			Name = "ExternalDatabasesView";
			ViewModelType = typeof(ExternalDatabasesViewModel);
		}

		protected override ICommand DoubleClickCommand => ((ExternalDatabasesViewModel)ViewModel).EditCommand;

		protected override void BindViewModel()
		{
			var viewModel = (ExternalDatabasesViewModel)ViewModel;
			// The handler gets the whole grid view model and the grid gets its BindingList, so
			// rows added to or removed from that list appear in the grid.
			_gridViewHandler.DataSource = viewModel.Databases;
			_grid.DataSource = viewModel.Databases.Items;
			ControlBindings.AddCommandBinding(_add, viewModel.AddCommand);
			ControlBindings.AddCommandBinding(_edit, viewModel.EditCommand);
			ControlBindings.AddCommandBinding(_remove, viewModel.RemoveCommand);
		}
	}
}
