/*
 * Builds a one-column panel holding a single captioned text box. Once a view model is bound, it
 * ties the box's edit value to the view model's Title and registers an error manager on the view
 * model.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.ServerStorage
{
	/// <summary>
	/// Details page of a storage entry: its title.
	/// </summary>
	public class ServerStorageDetailView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexTextBox _title;

		public ServerStorageDetailView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_title = new GarvanexTextBox { AutoSize = true, Name = "_title", Caption = Resources.ResourceView_TitleColumn_Caption, Dock = DockStyle.Top, EditMaximumSize = new Size(380, 0) };
			_table.Controls.Add(_title, 0, 0);
			Controls.Add(_table);
			Name = "ServerStorageDetailView";
			Size = new Size(420, 120);

			// The constructor assigns no view model itself, so the bindings are made only when
			// ViewModelBinding fires.
			ViewModelBinding += OnViewModelBinding;
		}

		/// <summary>
		/// The view model must be a ServerStorageDetailViewModel, or the cast throws.
		/// </summary>
		private void OnViewModelBinding(object sender, EventArgs e)
		{
			var viewModel = (ServerStorageDetailViewModel)ViewModel;
			// OnPropertyChanged pushes each edit into Title straight away, rather than waiting for
			// the box to lose focus.
			ControlBindings.AddBinding(_title.TextEdit, x => x.EditValue, viewModel, x => x.Title,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			// Keyed by nameof, so renaming Title keeps this caption entry in step with the
			// property.
			viewModel.FieldNames[nameof(ServerStorageDetailViewModel.Title)] = _title.Caption;

			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
		}
	}
}
