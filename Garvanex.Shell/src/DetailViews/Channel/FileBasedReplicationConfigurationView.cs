/*
 * Builds a one-column table with a single captioned text box for the replication offset in days.
 * When the base view calls BindViewModel, the box is bound to
 * FileBasedReplicationConfigurationViewModel. The model also receives the box's caption in
 * FieldNames, under the property's name.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
	/// <summary>
	/// Shows a <see cref="FileBasedReplicationConfigurationViewModel"/>: the offset in days.
	/// </summary>
	public class FileBasedReplicationConfigurationView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexTextBox _replicationOffsetDays;

		public FileBasedReplicationConfigurationView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_replicationOffsetDays = new GarvanexTextBox { Name = "_replicationOffsetDays", Caption = Resources.ReplicationConfigurationView_ReplicationOffsetDays_Caption, Description = Resources.ReplicationConfigurationView_ReplicationOffsetDays_Description, AutoSize = true, EditMaximumSize = new Size(120, 0) };
			_table.Controls.Add(_replicationOffsetDays, 0, 0);
			Controls.Add(_table);
			Name = "FileBasedReplicationConfigurationView";
			Size = new Size(520, 120);
			ViewModelType = typeof(FileBasedReplicationConfigurationViewModel);
		}

		protected override void BindViewModel()
		{
			// Casting throws InvalidCastException for any other view model type; ViewModelType,
			// set in the constructor, names the expected one.
			var model = (FileBasedReplicationConfigurationViewModel)ViewModel;
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = model });
			ControlBindings.AddBinding(_replicationOffsetDays.TextEdit, x => x.EditValue, model, x => x.ReplicationOffsetDays);
			// Records the on-screen caption under the property's name, so the model can refer to
			// this field by the label the user sees.
			model.FieldNames[nameof(FileBasedReplicationConfigurationViewModel.ReplicationOffsetDays)] = _replicationOffsetDays.Caption;
		}
	}
}
