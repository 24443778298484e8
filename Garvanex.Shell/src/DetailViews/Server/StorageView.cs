/*
 * Binds a StorageViewModel to a read-only grid of the server's storages, with a command button and
 * a fallback page docked below the grid. The constructor builds the two columns through the base
 * grid's builder and creates the extra controls. BindViewModel points the grid, the button and the
 * fallback page at the view model's parts, and UnbindViewModel detaches the fallback page again.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Storage;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows a <see cref="StorageViewModel"/>: the server's storages in a grid (title and path), the
	/// button that opens the storage dialog, and the fallback timeout page.
	/// </summary>
	public class StorageView : ReadOnlyGridView
	{
		private readonly GarvanexSimpleButton _directories;
		private readonly FallbackPageView _fallback;

		public StorageView()
			: base(b => b
				.AddColumn(c => c.NewTextColumn<CentralServer.ServerStorage, string>(Resources.ResourceView_TitleColumn_Caption, 200, x => x.Title))
				.AddColumn(c => c.NewTextColumn<CentralServer.ServerStorage, string>(Resources.StorageView_PathColumn_Caption, 300, x => x.Path)))
		{
			_directories = new GarvanexSimpleButton { Name = "_directories", Text = Resources.StorageDialogViewModel_Text, Dock = DockStyle.Bottom, Height = 28 };
			_fallback = new FallbackPageView { Name = "_fallback", Dock = DockStyle.Bottom, Height = 160 };

			// Both controls dock to the bottom, and the fallback page, added later, is laid out
			// first. It therefore takes the bottom edge and the button sits above it.
			Controls.Add(_directories);
			Controls.Add(_fallback);
			Name = "StorageView";
			Size = new Size(520, 480);
			ViewModelType = typeof(StorageViewModel);
		}

		protected override void BindViewModel()
		{
			var viewModel = (StorageViewModel)ViewModel;
			_grid.DataSource = viewModel.Storages.Items;
			ControlBindings.AddCommandBinding(_directories, viewModel.DirectoriesCommand);
			_fallback.ViewModel = viewModel.Fallback;
		}

		protected override void UnbindViewModel()
		{
			base.UnbindViewModel();
			_fallback.ViewModel = null;
		}
	}
}
