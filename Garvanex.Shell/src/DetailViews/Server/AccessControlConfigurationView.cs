/*
 * Lists the server's access control configurations in Title and Description columns, 300 pixels
 * each. On binding, the grid handler gets the collection, the grid gets its Items, the Remove
 * button gets RemoveCommand, and a row double-click gets EditCommand.
 */
using System.Windows.Input;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows an <see cref="AccessControlConfigurationViewModel"/>: the server's access control
	/// configurations in a grid with a Remove button above it; a double-click edits one.
	/// </summary>
	public class AccessControlConfigurationView : CommandGridView
	{
		private readonly GarvanexSimpleButton _remove;

		public AccessControlConfigurationView()
			: base(b => b
				.AddColumn(c => c.NewTextColumn<CentralServer.AccessControlConfig, string>(Resources.ResourceView_TitleColumn_Caption, 300, x => x.Title))
				.AddColumn(c => c.NewTextColumn<CentralServer.AccessControlConfig, string>(Resources.AccessControlConfigurationView_DescriptionColumn_Caption, 300, x => x.Description)))
		{
			_remove = AddButton("_remove", Resources.AccessControlConfigurationView_Remove);
			Name = "AccessControlConfigurationView";
			ViewModelType = typeof(AccessControlConfigurationViewModel);
		}

		/// <summary>
		/// Casts ViewModel each time it is read. The cast throws if a view model of another type is
		/// bound.
		/// </summary>
		protected override ICommand DoubleClickCommand => ((AccessControlConfigurationViewModel)ViewModel).EditCommand;

		protected override void BindViewModel()
		{
			var viewModel = (AccessControlConfigurationViewModel)ViewModel;
			// The handler gets the collection object while the grid shows its Items list. Both
			// come from the same view model.
			_gridViewHandler.DataSource = viewModel.Configurations;
			_grid.DataSource = viewModel.Configurations.Items;
			ControlBindings.AddCommandBinding(_remove, viewModel.RemoveCommand);
		}
	}
}
